/*
 * Builds an outgoing FAS-protocol frame. The base constructor receives the protocol and frame
 * type; an archive category is then chosen from that frame type. Next the buffer is filled with
 * STX, optional content, ETX and a two-character hex checksum. Last, the expected response type is
 * stored.
 */
namespace N_Frame
{
    public class CFrame_Tx_FAS : CFrame_Tx
    {    

        public N_TreeItemAttribute.CTreeItemAttributeNodeVariable.EResponseType Frame_Tx_ResponseType_FAS
        {
            get { return _eFrame_Tx_ResponseType_FAS; }
        }
        private N_TreeItemAttribute.CTreeItemAttributeNodeVariable.EResponseType _eFrame_Tx_ResponseType_FAS;


        public CFrame_Tx_FAS(string strContent, CFrame.EFrameType eFrameType, N_TreeItemAttribute.CTreeItemAttributeNodeVariable.EResponseType eProtocolResponseType)
            : base(N_Protocol.CProtocol.EProtocolType.FAS, eFrameType)
        {
            // FrameType is already set by the base constructor at this point.
            ArchiveType = BuildArchiveType_Tx_FAS(FrameType);
            BuildFrame_Tx_FAS(strContent);
            _eFrame_Tx_ResponseType_FAS = eProtocolResponseType;
        }


        /// <summary>
        /// Maps only EOT, ACK, NAK and CAN; SYN and any other frame type fall through to unknown.
        /// </summary>
        private N_ArchiveEntry.CArchiveEntry.EArchiveType BuildArchiveType_Tx_FAS(CFrame.EFrameType eFrameType)
        {
            switch (eFrameType)
            {
                case CFrame.EFrameType.EOT: return N_ArchiveEntry.CArchiveEntry.EArchiveType.OUTPUT_EOT;
                case CFrame.EFrameType.ACK: return N_ArchiveEntry.CArchiveEntry.EArchiveType.OUTPUT_ACK;
                case CFrame.EFrameType.NAK: return N_ArchiveEntry.CArchiveEntry.EArchiveType.OUTPUT_NAK;
                case CFrame.EFrameType.CAN: return N_ArchiveEntry.CArchiveEntry.EArchiveType.OUTPUT_CAN;
                case CFrame.EFrameType.SYN: break;
            }
            return N_ArchiveEntry.CArchiveEntry.EArchiveType.unknown;

        }


        private void BuildFrame_Tx_FAS(string strContent)
        {
            ClearBuffer();
            AppendToFrameBuffer(N_Generics.CGenerics.ASCII._STX);

            // Null or empty content yields a frame of only STX, ETX and the checksum.
            if (!string.IsNullOrEmpty(strContent))
                AppendToFrameBuffer(strContent);
                
            AppendToFrameBuffer(N_Generics.CGenerics.ASCII._ETX);

            // Frame is passed as it stands after ETX, so the checksum input holds STX, the content
            // and ETX but not the checksum characters.
            byte byBCC8 = N_FAS.C_FAS.Build_BCC8(Frame);
            // The checksum byte goes out as two characters, high nibble first; for 0x3A, (0x3A >>
            // 4) & 0x0F = 3 is sent first, then 0x3A & 0x0F = 10.
            AppendToFrameBuffer(N_Generics.CGenerics.CharOfHexByteNumber((byte)((byBCC8 >> 4) & 0x0F)));
            AppendToFrameBuffer(N_Generics.CGenerics.CharOfHexByteNumber((byte)((byBCC8 >> 0) & 0x0F)));

            FrameError = CFrame.EFrameError.NO_FRAME_ERROR;
        }

    }
}
