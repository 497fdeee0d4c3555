/*
 * Part of the SQL Server stand-in (see Program.cs): splits T-SQL text into tokens and a batch into statements
 * (T-SQL needs no semicolons, so a statement ends where the next one begins), with IF/ELSE, WHILE,
 * BEGIN...END and BEGIN TRY...CATCH blocks.
 */
using System;
using System.Collections.Generic;
using System.Text;

namespace SqlServerStandIn
{
    internal enum TK { Word, Ident, Str, Num, Bin, Var, Op }

    internal sealed class Tok
    {
        public TK K;
        public string T;

        public Tok(TK k, string t) { K = k; T = t; }

        public bool Is(string word) { return K == TK.Word && string.Equals(T, word, StringComparison.OrdinalIgnoreCase); }
        public bool IsOp(string op) { return K == TK.Op && T == op; }
        public bool IsName { get { return K == TK.Word || K == TK.Ident; } }
        public string U { get { return T.ToUpperInvariant(); } }
        public override string ToString() { return K == TK.Str ? "'" + T + "'" : K == TK.Ident ? "[" + T + "]" : T; }
    }

    internal sealed class SqlError : Exception
    {
        public readonly int Number;
        public readonly byte Class;
        public SqlError(int number, string message, byte cls = 16) : base(message) { Number = number; Class = cls; }
    }

    internal static class Lexer
    {
        public static List<Tok> Lex(string s)
        {
            var list = new List<Tok>();
            int i = 0, n = s.Length;
            while (i < n)
            {
                char c = s[i];
                if (char.IsWhiteSpace(c)) { i++; continue; }
                if (c == '-' && i + 1 < n && s[i + 1] == '-')
                {
                    while (i < n && s[i] != '\n') i++;
                    continue;
                }
                if (c == '/' && i + 1 < n && s[i + 1] == '*')
                {
                    int depth = 0;
                    do
                    {
                        if (i + 1 < n && s[i] == '/' && s[i + 1] == '*') { depth++; i += 2; }
                        else if (i + 1 < n && s[i] == '*' && s[i + 1] == '/') { depth--; i += 2; }
                        else i++;
                    } while (depth > 0 && i < n);
                    continue;
                }
                if (c == '\'' || ((c == 'N' || c == 'n') && i + 1 < n && s[i + 1] == '\''))
                {
                    if (c != '\'') i++;
                    list.Add(new Tok(TK.Str, Quoted(s, ref i, '\'', '\'')));
                    continue;
                }
                if (c == '[') { list.Add(new Tok(TK.Ident, Quoted(s, ref i, '[', ']'))); continue; }
                if (c == '"') { list.Add(new Tok(TK.Ident, Quoted(s, ref i, '"', '"'))); continue; }
                if (c == '0' && i + 1 < n && (s[i + 1] == 'x' || s[i + 1] == 'X'))
                {
                    int st = i += 2;
                    while (i < n && Uri.IsHexDigit(s[i])) i++;
                    list.Add(new Tok(TK.Bin, s.Substring(st, i - st)));
                    continue;
                }
                if (char.IsDigit(c) || (c == '.' && i + 1 < n && char.IsDigit(s[i + 1])))
                {
                    int st = i;
                    while (i < n && (char.IsDigit(s[i]) || s[i] == '.')) i++;
                    if (i < n && (s[i] == 'e' || s[i] == 'E') && i + 1 < n && (char.IsDigit(s[i + 1]) || s[i + 1] == '-' || s[i + 1] == '+'))
                    {
                        i += 2;
                        while (i < n && char.IsDigit(s[i])) i++;
                    }
                    list.Add(new Tok(TK.Num, s.Substring(st, i - st)));
                    continue;
                }
                if (c == '@' || c == '#' || char.IsLetter(c) || c == '_')
                {
                    int st = i++;
                    while (i < n && (char.IsLetterOrDigit(s[i]) || s[i] == '_' || s[i] == '@' || s[i] == '#' || s[i] == '$')) i++;
                    string w = s.Substring(st, i - st);
                    list.Add(new Tok(c == '@' ? TK.Var : TK.Word, w));
                    continue;
                }
                if (i + 1 < n)
                {
                    string two = s.Substring(i, 2);
                    if (two == "<>" || two == "!=" || two == "<=" || two == ">=" || two == "!<" || two == "!>" || two == "||" ||
                        two == "+=" || two == "-=" || two == "*=" || two == "/=")
                    {
                        list.Add(new Tok(TK.Op, two));
                        i += 2;
                        continue;
                    }
                }
                list.Add(new Tok(TK.Op, c.ToString()));
                i++;
            }
            return list;
        }

        private static string Quoted(string s, ref int i, char open, char close)
        {
            var sb = new StringBuilder();
            i++;
            while (i < s.Length)
            {
                if (s[i] == close)
                {
                    if (i + 1 < s.Length && s[i + 1] == close) { sb.Append(close); i += 2; continue; }
                    i++;
                    return sb.ToString();
                }
                sb.Append(s[i++]);
            }
            throw new SqlError(105, "Unclosed quotation mark after the character string '" + sb + "'.", 15);
        }
    }

    internal abstract class Stmt { }

    internal sealed class Simple : Stmt
    {
        public List<Tok> T;
        public string Kind;
    }

    internal sealed class IfStmt : Stmt
    {
        public List<Tok> Cond;
        public Stmt Then, Else;
    }

    internal sealed class WhileStmt : Stmt
    {
        public List<Tok> Cond;
        public Stmt Body;
    }

    internal sealed class Block : Stmt
    {
        public readonly List<Stmt> Body = new List<Stmt>();
    }

    internal sealed class TryCatch : Stmt
    {
        public Block Try, Catch;
    }

    internal sealed class Parser
    {
        private static readonly HashSet<string> Starts = new HashSet<string>
        {
            "SELECT", "INSERT", "UPDATE", "DELETE", "CREATE", "ALTER", "DROP", "IF", "BEGIN", "END", "ELSE", "DECLARE", "SET",
            "USE", "EXEC", "EXECUTE", "TRUNCATE", "WHILE", "RETURN", "PRINT", "COMMIT", "ROLLBACK", "SAVE", "BREAK",
            "CONTINUE", "MERGE", "RAISERROR", "THROW", "GRANT", "DENY", "REVOKE", "DBCC", "CHECKPOINT", "GOTO", "WAITFOR",
            "OPEN", "CLOSE", "FETCH", "DEALLOCATE", "GO"
        };

        private readonly List<Tok> _t;
        private int _i;

        private Parser(List<Tok> t) { _t = t; }

        public static List<Stmt> Parse(List<Tok> tokens)
        {
            var p = new Parser(tokens);
            var list = new List<Stmt>();
            while (true)
            {
                p.SkipSemicolons();
                if (p._i >= tokens.Count) return list;
                list.Add(p.Statement());
            }
        }

        private Tok At(int i) { return i < _t.Count ? _t[i] : new Tok(TK.Op, ""); }

        private void SkipSemicolons()
        {
            while (_i < _t.Count && _t[_i].IsOp(";")) _i++;
        }

        private Stmt Statement()
        {
            SkipSemicolons();
            if (_i >= _t.Count) throw new SqlError(102, "Incorrect syntax near the end of the batch.", 15);
            Tok k = _t[_i];
            if (k.Is("IF") || k.Is("WHILE"))
            {
                _i++;
                List<Tok> cond = Condition();
                Stmt body = Statement();
                if (k.Is("WHILE")) return new WhileStmt { Cond = cond, Body = body };
                var s = new IfStmt { Cond = cond, Then = body };
                int save = _i;
                SkipSemicolons();
                if (_i < _t.Count && _t[_i].Is("ELSE")) { _i++; s.Else = Statement(); }
                else _i = save;
                return s;
            }
            if (k.Is("BEGIN") && !At(_i + 1).Is("TRAN") && !At(_i + 1).Is("TRANSACTION") && !At(_i + 1).Is("DISTRIBUTED"))
            {
                if (At(_i + 1).Is("TRY"))
                {
                    _i += 2;
                    Block tryBlock = BlockUntil("TRY");
                    if (!At(_i).Is("BEGIN") || !At(_i + 1).Is("CATCH")) throw new SqlError(102, "Incorrect syntax near 'END TRY'.", 15);
                    _i += 2;
                    return new TryCatch { Try = tryBlock, Catch = BlockUntil("CATCH") };
                }
                _i++;
                return BlockUntil(null);
            }
            if (k.Is("END") || k.Is("ELSE")) throw new SqlError(156, "Incorrect syntax near the keyword '" + k.T + "'.", 15);
            return Simple();
        }

        private Block BlockUntil(string suffix)
        {
            var b = new Block();
            while (true)
            {
                SkipSemicolons();
                if (_i >= _t.Count) throw new SqlError(102, "Incorrect syntax near the end of the batch: missing END.", 15);
                if (_t[_i].Is("END"))
                {
                    _i++;
                    if (suffix != null && At(_i).Is(suffix)) _i++;
                    return b;
                }
                b.Body.Add(Statement());
            }
        }

        private List<Tok> Condition()
        {
            int start = _i, depth = 0, caseDepth = 0;
            while (_i < _t.Count)
            {
                Tok k = _t[_i];
                if (k.IsOp("(")) depth++;
                else if (k.IsOp(")")) depth--;
                else if (depth == 0)
                {
                    if (k.Is("CASE")) caseDepth++;
                    else if (k.Is("END") && caseDepth > 0) caseDepth--;
                    else if (caseDepth == 0 && k.K == TK.Word && Starts.Contains(k.U)) break;
                }
                _i++;
            }
            return _t.GetRange(start, _i - start);
        }

        public static string KindOf(List<Tok> t, int i)
        {
            string first = t[i].U;
            if (first != "CREATE" && first != "ALTER" && first != "DROP" && first != "BEGIN") return first;
            int j = i + 1;
            if (first == "CREATE" && j < t.Count && t[j].Is("OR")) j += 2;
            while (j < t.Count && (t[j].Is("UNIQUE") || t[j].Is("CLUSTERED") || t[j].Is("NONCLUSTERED"))) j++;
            string second = j < t.Count ? t[j].U : "";
            if (second == "PROC") second = "PROCEDURE";
            if (second == "TRANSACTION") second = "TRAN";
            return first + " " + second;
        }

        private Simple Simple()
        {
            int start = _i;
            string kind = KindOf(_t, start);
            if (kind == "CREATE PROCEDURE" || kind == "ALTER PROCEDURE" || kind == "CREATE FUNCTION" || kind == "CREATE TRIGGER")
            {
                _i = _t.Count;
                return new Simple { T = _t.GetRange(start, _i - start), Kind = kind };
            }
            _i++;
            int depth = 0, caseDepth = 0, alterAction = kind == "ALTER TABLE" ? ActionIndex(start) : -1;
            bool values = false, set = false, select = kind == "SELECT";
            while (_i < _t.Count)
            {
                Tok k = _t[_i];
                if (k.IsOp("(")) depth++;
                else if (k.IsOp(")")) depth--;
                else if (depth == 0)
                {
                    if (k.IsOp(";")) { _i++; break; }
                    if (k.Is("CASE")) caseDepth++;
                    else if (k.Is("END") && caseDepth > 0) caseDepth--;
                    else if (caseDepth == 0 && k.K == TK.Word && Starts.Contains(k.U))
                    {
                        Tok prev = _t[_i - 1];
                        string u = k.U;
                        bool go = false;
                        if (u == "SELECT")
                        {
                            if (prev.Is("UNION") || prev.Is("ALL") || prev.Is("EXCEPT") || prev.Is("INTERSECT")) go = true;
                            else if ((kind == "INSERT" || kind == "WITH") && !values && !select) go = select = true;
                            else if ((kind == "CREATE VIEW" || kind == "ALTER VIEW") && prev.Is("AS")) go = true;
                            else if (kind == "DECLARE" && prev.Is("FOR")) go = true;
                        }
                        else if (u == "SET")
                        {
                            if (kind == "UPDATE" && !set) go = set = true;
                            else if (prev.Is("DELETE") || prev.Is("UPDATE")) go = true;
                        }
                        else if (u == "ALTER" || u == "DROP") go = _i == alterAction || (u == "DROP" && kind == "ALTER TABLE" && (At(_i + 1).Is("COLUMN") || At(_i + 1).Is("CONSTRAINT")));
                        else if (u == "UPDATE" || u == "DELETE") go = prev.Is("ON");
                        else if (u == "EXEC" || u == "EXECUTE") go = kind == "INSERT" && !values && !select;
                        if (!go) break;
                    }
                    if (k.Is("VALUES")) values = true;
                }
                _i++;
            }
            int end = _i;
            while (end > start && _t[end - 1].IsOp(";")) end--;
            return new Simple { T = _t.GetRange(start, end - start), Kind = kind };
        }

        private int ActionIndex(int start)
        {
            int j = start + 2;
            while (j < _t.Count)
            {
                if (_t[j].IsName) j++;
                if (j < _t.Count && _t[j].IsOp(".")) { j++; continue; }
                break;
            }
            if (At(j).Is("WITH")) j += 2;
            return j;
        }
    }
}
