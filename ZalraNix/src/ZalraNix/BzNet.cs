/*
 * Static helpers wrap the Visual Basic MsgBox to show information, warning and OK/Cancel prompts
 * under one shared caption. They also turn database values that may be null or DBNull into string,
 * int or bool, with a fallback the caller chooses.
 */
using System;
using Microsoft.VisualBasic;

namespace ZalraNix
{
    public class BzNet
    {
        public static void ShowMsg(string strMsg)
        {
            Interaction.MsgBox(strMsg, MsgBoxStyle.Information, "Contoso软件");
        }

        public static void ShowErr(string strError)
        {
            Interaction.MsgBox(strError, MsgBoxStyle.Exclamation, "Contoso软件");
        }

        public static bool ShowAsk(string strAsk)
        {
            MsgBoxResult v = Interaction.MsgBox(strAsk, MsgBoxStyle.Question | MsgBoxStyle.OkCancel, "Contoso软件");
            // Only OK returns true; Cancel or closing the box gives false.
            if (v == MsgBoxResult.Ok)
            {
                return true;
            }
            else
            {
                return false;
            }
        }

        public static string CNull(object Value, string RValue = "")
        {
            if (object.Equals(Value, null) || object.Equals(Value, DBNull.Value)) { return RValue; }
            // Only null and DBNull are handled, so a non-null value of another type throws
            // InvalidCastException rather than converting.
            return (string)Value;
        }

        public static int CNull(object Value, int RValue = 0)
        {
            if (object.Equals(Value, null) || object.Equals(Value, DBNull.Value)) { return RValue; }
            return (int)Value;
        }

        public static bool CNull(object Value, bool RValue = false)
        {
            if (object.Equals(Value, null) || object.Equals(Value, DBNull.Value)) { return RValue; }
            return (bool)Value;
        }

    }
}
