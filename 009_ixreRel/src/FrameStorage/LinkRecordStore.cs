/*
 * The pw1410 template store of the facade (templates list, templates of an id, send, save and erase), which the
 * part does not hold. Its commands (147 to 154 among FrameEncoder's constants) appear in no code of the part,
 * neither their frames nor their replies, so every call answers 2009 (model not supported).
 */
using App.Framing;
using static ixreRel.NetTypes;

namespace FrameStorage
{
    internal class LinkRecordStore : FrameEncoder
    {
        private const short NotSupported = 2009;

        public LinkRecordStore(byte channel) : base(channel)
        {
        }

        public short ParseRecord(LINK_PARAMS_TYPE linkParams, ref ushort records, ref uint[] ids) { return NotSupported; }
        public short ReadEntryResult(LINK_PARAMS_TYPE linkParams, uint id, ref byte templatesNo) { return NotSupported; }
        public short EncodeRecordPayload(LINK_PARAMS_TYPE linkParams, uint id, byte templatesNo, ref byte[] templates, bool lastId) { return NotSupported; }
        public short CopyPayloadBytes(LINK_PARAMS_TYPE linkParams, uint id, byte templatesNo, ref byte[] templates, bool lastId) { return NotSupported; }
        public short SendEncodedTemplates(LINK_PARAMS_TYPE linkParams, uint id, byte templatesNo, byte[] templates, bool lastId) { return NotSupported; }
        public short SendTemplates(LINK_PARAMS_TYPE linkParams, uint id, byte templatesNo, byte[] templates, bool lastId) { return NotSupported; }
        public short SaveLinkFile(LINK_PARAMS_TYPE linkParams, string path, uint id, byte fingerNo, bool lastTemplate, ref string fileName) { return NotSupported; }
        public short SendTemplateFile(LINK_PARAMS_TYPE linkParams, string path, uint id, byte fingerNo, bool lastTemplate, bool deleteFinger) { return NotSupported; }
        public short EraseTemplate(LINK_PARAMS_TYPE linkParams, uint id, byte fingerNo, bool lastTemplate) { return NotSupported; }
    }
}
