/*
 * Builds outgoing FTL frames. The constructor derives the archive type from the frame type, then
 * fills the frame buffer with STX, a one-letter type code, optional content, ETX and four hex
 * digits of a CRC16. The archive type and the type letter both come from FrameType, which the base
 * constructor sets before this body runs.
 */
using N_Frame;
using N_Protocol;
using N_MultiCulture;
using N_Generics;
using N_FTL;

using N_ArchiveEntry;

namespace N_Frame
{
    /// <summary>
    /// Adds nothing to CFrame beyond forwarding the protocol and frame type.
    /// </summary>
    public class  CFrame_Tx : CFrame
    {

        public CFrame_Tx (CProtocol.EProtocolType eProtocolType, EFrameType eFrameType)
                    : base (eProtocolType, eFrameType)
        {
        }   //   End    public CFrame_Tx (CProtocol.EProtocolType eProtocolType, CFrame.EFrameType eFrameType)
    }   //   End     public class  CFrame_Tx

    public class CFrame_Tx_FTL : CFrame_Tx
    {
        public CFrame_Tx_FTL (string strContent, CFrame.EFrameType eFrameType)
                    : base (CProtocol.EProtocolType.FTL, eFrameType)
        {
            // Frame types without a case in the mapping, such as SYN and NAK, get the archive type
            // unknown.
            ArchiveType = BuildArchiveType_Tx_FTL (FrameType);
            BuildFrame_Tx_FTL (strContent);
            FrameError = CFrame.EFrameError.NO_FRAME_ERROR;
        }   //   End    public CFrame_Tx_FTL (string strContent, CFrame.EFrameType eFrameType)

            //===========================================
            //===========================================

        private CArchiveEntry.EArchiveType BuildArchiveType_Tx_FTL (CFrame.EFrameType eFrameType)
        {
            switch (               eFrameType)  {
                case EFrameType.EOR_P :     return CArchiveEntry.EArchiveType.OUTPUT_EOR_P;
                case EFrameType.EOR_S :     return CArchiveEntry.EArchiveType.OUTPUT_EOR_S;   
                case EFrameType.ADF_P :     return CArchiveEntry.EArchiveType.OUTPUT_ADF_P ;
                case EFrameType.ADF_S :     return CArchiveEntry.EArchiveType.OUTPUT_ADF_S;   
                case EFrameType.EOT_P :     return CArchiveEntry.EArchiveType.OUTPUT_EOT_P;
                case EFrameType.EOT_S :     return CArchiveEntry.EArchiveType.OUTPUT_EOT_S;   
                case EFrameType.ACK :       return CArchiveEntry.EArchiveType.OUTPUT_ACK;
                case EFrameType.CAN :       return CArchiveEntry.EArchiveType.OUTPUT_CAN;
                case EFrameType.TEF :       return CArchiveEntry.EArchiveType.OUTPUT_TEF;
                default:                    return CArchiveEntry.EArchiveType.unknown;
            }   //   End    switch (CFrame.EFrameType ...
        }   //   End    private CArchiveEntry.EArchiveType BuildArchiveType_Tx_FTL 

        private void BuildFrame_Tx_FTL (string strContent)
        {
            // Clearing first makes the buffer hold only this frame.
            ClearBuffer ();
            AppendToFrameBuffer (CGenerics.ASCII._STX);
            AppendToFrameBuffer (BuildFrameTypeChar (this.FrameType));
            // Null or empty content yields a frame with just the type letter between STX and ETX.
            if (!string.IsNullOrEmpty ((strContent))) AppendToFrameBuffer (strContent);
            AppendToFrameBuffer (CGenerics.ASCII._ETX);

            // The CRC is read from Frame at this point, after ETX and before any checksum digits,
            // so it covers STX through ETX.
            uint uiCRC16 = C_FTL.Build_CRC16 (Frame);

            // The CRC is written high nibble first as four hex characters; for 0x1A2F the digits
            // are 1, A, 2, F, and any bits above bit 15 are dropped.
            AppendToFrameBuffer (CGenerics.CharOfHexByteNumber ((byte) ((uiCRC16 >> 12) & 0xF)));
            AppendToFrameBuffer (CGenerics.CharOfHexByteNumber ((byte) ((uiCRC16 >>  8) & 0xF)));
            AppendToFrameBuffer (CGenerics.CharOfHexByteNumber ((byte) ((uiCRC16 >>  4) & 0xF)));
            AppendToFrameBuffer (CGenerics.CharOfHexByteNumber ((byte) ((uiCRC16) & 0xF)));
        }

        /// <summary>
        /// SYN, NAK and any unmapped type all share a space as their type code, so the code alone
        /// does not tell them apart.
        /// </summary>
        private char BuildFrameTypeChar (EFrameType eFrameType)
        {
            switch (eFrameType)  {
                case EFrameType.EOR_P :     return 'R';
                case EFrameType.EOR_S :     return 'V';
                case EFrameType.ADF_P :     return 'L';
                case EFrameType.ADF_S :     return 'P';
                case EFrameType.EOT_P :     return 'E';
                case EFrameType.EOT_S :     return 'I';
                case EFrameType.ACK :       return 'A';
                case EFrameType.SYN :       return ' ';
                case EFrameType.CAN :       return 'C';
                case EFrameType.TEF :       return 'T';
                case EFrameType.NAK :       return ' ';
                default:                return ' ';
            }   //   End    switch (CFrame.EFrameType ...
        }
    }   //   End    public class CFrame_Tx_FTL
}   //   End    namespace N_Frame
