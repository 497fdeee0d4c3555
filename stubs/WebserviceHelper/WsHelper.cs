// Stand-in for WsHelper of the library WebserviceHelper (not in the repository, served by no registry): calls a method
// of an ASMX web service by reading the service's WSDL and building its SOAP client at run time.
using System;
using System.CodeDom;
using System.CodeDom.Compiler;
using System.Linq;
using System.Net;
using System.Reflection;
using System.Web.Services.Description;
using System.Web.Services.Protocols;
using Microsoft.CSharp;

namespace WebserviceHelper
{
    public static class WsHelper
    {
        /// <summary>
        /// Lists the service's methods and the parameters of <paramref name="methodName"/>, and calls that method
        /// with <paramref name="args"/> when it is given; returns the method's result as text (empty when none).
        /// </summary>
        public static string CallWebService(string webServiceAddress, string methodName, object[] args, out string[] methodNames, out ParameterInfo[] parameters)
        {
            var address = webServiceAddress.Split('?')[0];
            ServiceDescription description;
            using (var client = new WebClient())
            using (var wsdl = client.OpenRead(address + "?WSDL"))
                description = ServiceDescription.Read(wsdl);

            var importer = new ServiceDescriptionImporter { ProtocolName = "Soap", Style = ServiceDescriptionImportStyle.Client };
            importer.AddServiceDescription(description, null, null);
            var codeNamespace = new CodeNamespace();
            var unit = new CodeCompileUnit();
            unit.Namespaces.Add(codeNamespace);
            if ((importer.Import(codeNamespace, unit) & ServiceDescriptionImportWarnings.NoCodeGenerated) != 0)
                throw new Exception("No SOAP client can be made from the WSDL of " + address);

            var compilerParameters = new CompilerParameters(new[] { "System.dll", "System.Xml.dll", "System.Web.Services.dll" }) { GenerateInMemory = true };
            var compiled = new CSharpCodeProvider().CompileAssemblyFromDom(compilerParameters, unit);
            if (compiled.Errors.HasErrors)
                throw new Exception("The SOAP client of " + address + " does not compile: " + compiled.Errors[0].ErrorText);

            var clientType = compiled.CompiledAssembly.GetTypes().First(t => typeof(SoapHttpClientProtocol).IsAssignableFrom(t));
            var methods = clientType.GetMethods(BindingFlags.Public | BindingFlags.Instance | BindingFlags.DeclaredOnly)
                .Where(m => m.IsDefined(typeof(SoapDocumentMethodAttribute), false) || m.IsDefined(typeof(SoapRpcMethodAttribute), false))
                .ToArray();
            methodNames = methods.Select(m => m.Name).ToArray();

            var method = methods.FirstOrDefault(m => m.Name == methodName);
            parameters = method?.GetParameters();
            if (method == null || args == null)
                return string.Empty;

            var values = new object[parameters.Length];
            for (var i = 0; i < values.Length && i < args.Length; i++)
                values[i] = args[i] == null ? null : Convert.ChangeType(args[i], parameters[i].ParameterType);

            var service = (SoapHttpClientProtocol)Activator.CreateInstance(clientType);
            service.Url = address;
            return method.Invoke(service, values)?.ToString() ?? string.Empty;
        }
    }
}
