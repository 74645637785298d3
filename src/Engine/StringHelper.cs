using System;
using System.Collections.Generic;
using System.Text;

namespace Engine
{
    /// <summary>
    /// The sorted "key=value&amp;…" form of a request, whose MD5 is its hash: sorting the keys keeps
    /// the hash the same whatever order the fields are set in. Also the length of a name as the
    /// name checks count it.
    /// </summary>
    public class StringHelper
    {
        /// <summary>
        /// The socket envelope's fields, all but the hash.
        /// </summary>
        public static string SortePayload(MsgReq msg)
        {
            SortedDictionary<string, string> fields = new SortedDictionary<string, string>(StringComparer.Ordinal);
            fields.Add("action", msg.action);
            fields.Add("dateline", msg.dateline.ToString());
            fields.Add("messageId", msg.messageId);
            fields.Add("payload", msg.payload);
            fields.Add("replyMessageId", msg.replyMessageId);
            return Join(fields);
        }

        /// <summary>
        /// The HTTP form of a request: action, payload (JSON) and the hash of the two.
        /// </summary>
        public static Dictionary<string, string> SortePlayload(string action, string payload)
        {
            SortedDictionary<string, string> fields = new SortedDictionary<string, string>(StringComparer.Ordinal);
            fields.Add("action", action);
            fields.Add("payload", payload);
            Dictionary<string, string> form = new Dictionary<string, string>(fields);
            form.Add("hash", CryptHelper.md5(Join(fields)));
            return form;
        }

        /// <summary>
        /// A character past Latin-1 (Chinese, for one) counts 2, any other 1.
        /// </summary>
        public static int GetLength(string str)
        {
            int length = 0;
            foreach (char c in str)
            {
                length += c > 0xFF ? 2 : 1;
            }
            return length;
        }

        private static string Join(SortedDictionary<string, string> fields)
        {
            StringBuilder sb = new StringBuilder();
            foreach (KeyValuePair<string, string> field in fields)
            {
                if (sb.Length > 0)
                {
                    sb.Append('&');
                }
                sb.Append(field.Key).Append('=').Append(field.Value);
            }
            return sb.ToString();
        }
    }
}
