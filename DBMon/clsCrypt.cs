/*
 * Wraps TripleDES and MD5 for strings. The constructor derives both the key and the IV from one
 * text key. The Str methods turn text into Base64 ciphertext or lowercase hex hashes, and Base64
 * back into text, and they return an empty string for empty input without touching the cipher.
 * Text is encoded as UTF-16LE throughout, so ciphertext and hashes match only code that uses the
 * same encoding.
 */
using System;
using System.Windows.Forms;
using System.Text;
using System.IO;
using System.Security.Cryptography;

namespace DBMon
{
    /// <summary>
    /// 暗号化と復号機能を提供するクラス
    /// キーと IV は引数で渡された文字列から作成し、IVはキーの各文字を1ずらしたものを使う
    /// </summary>
    public class clsCrypt
    {
        private TripleDESCryptoServiceProvider g_tDes;
        private MD5 g_Md5;
        private string p_key;

        public clsCrypt(string key)
        {
            g_tDes = new TripleDESCryptoServiceProvider();
            g_Md5 = new MD5CryptoServiceProvider();
            p_key = key;

            // The key must be non-empty because CnvToFixSizeBytes indexes it modulo its length.
            // The provider's default sizes, a 24-byte key and an 8-byte IV, decide how many bytes
            // are produced.
            g_tDes.Key = CnvToFixSizeBytes(key, g_tDes.Key.Length, 0);
            g_tDes.IV = CnvToFixSizeBytes(key, g_tDes.IV.Length, 1);
        }

        //指定の文字列から指定の長さのバイト配列を作成
        private static Byte[] CnvToFixSizeBytes(string strIn, int size, int shift)
        {
            int i;
            Byte[] bytes = new Byte[size];

            for (i = 0; i < size; i++)
            {
                // Characters repeat cyclically, and the cast keeps only the low 8 bits after shift
                // is added; for "abc" with size 4 and shift 1 this yields 98, 99, 100, 98.
                bytes[i] = (Byte)(strIn[i % strIn.Length] + shift);
            }

            return bytes;
        }

        // 暗号化
        public Byte[] DesEncode(string strSource)
        {
            Byte[] origin = Encoding.Unicode.GetBytes(strSource);
            Byte[] encode;

            MemoryStream mse = new MemoryStream();
            CryptoStream cse = new CryptoStream(mse, g_tDes.CreateEncryptor(), CryptoStreamMode.Write);

            // Closing the CryptoStream writes the final padded block, so the MemoryStream is read
            // only afterwards; ToArray still works on a closed MemoryStream.
            cse.Write(origin, 0, origin.Length); cse.Close();
            encode = mse.ToArray(); mse.Close();

            return encode;
        }

        // 復号化
        public string DesDecode(Byte[] byteSource)
        {
            Byte[] decode;
            string strDec;

            try
            {
                // 復号
                MemoryStream msd = new MemoryStream();
                // A wrong key or damaged data raises a padding error during Write or Close, and
                // the catch below handles it.
                CryptoStream csd = new CryptoStream(msd, g_tDes.CreateDecryptor(), CryptoStreamMode.Write);
                csd.Write(byteSource, 0, byteSource.Length);
                csd.Close();
                decode = msd.ToArray();
                msd.Close();
                strDec = Encoding.Unicode.GetString(decode);

            }
            catch (Exception ex)
            {
                string errMsg = "データの復号で予期せぬエラーが発生しました。\r\n" + ex.Message;
                MessageBox.Show(errMsg, "データエラー", MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                // A failed decrypt returns "" after the message box, which is the same value
                // returned for empty input.
                strDec = "";
            }

            return strDec;
        }

        // MD5のハッシュ値を取得する（バイト配列で返す）
        public Byte[] Md5Encode(string strSource)
        {
            Byte[] origin = Encoding.Unicode.GetBytes(strSource);
            Byte[] md5Byte = g_Md5.ComputeHash(origin);

            return md5Byte;
        }

        // Byte列をhex文字列に変換
        private string BytesToStr(Byte[] bytes)
        {
            string str = "";

            // x2 : ２桁以下なら前0埋めして、hex文字列に変換
            for (int i = 0; i < bytes.Length; i++)
            {
                // Each byte becomes two lowercase hex digits, so 10 gives "0a" and an MD5 hash
                // yields 32 characters.
                str += bytes[i].ToString("x2");
            }
            return str;
        }

        // MD5のハッシュ値を取得する
        public string Md5EncodeStr(string strSource)
        {
            Byte[] md5Byte;
            string md5Str;

            if (strSource.Length > 0)
            {
                md5Byte = Md5Encode(strSource);
                md5Str = BytesToStr(md5Byte);
            }
            else
            {
                md5Str = "";
            }

            return md5Str;
        }

       // 暗号化
        public string DesEncodeStr(string strSource)
        {
            Byte[] encode;
            string strEncode;

            if (strSource.Length > 0)
            {
                encode = DesEncode(strSource);
                strEncode = Convert.ToBase64String(encode);
            }
            else
            {
                strEncode = "";
            }

            return strEncode;
        }

        // 復号化
        public string DesDecodeStr(string strCrypt)
        {
            Byte[] encode;
            string strDecode;

            if (strCrypt.Length > 0)
            {
                // Invalid Base64 throws FormatException here, outside the try in DesDecode, so the
                // exception reaches the caller.
                encode = Convert.FromBase64String(strCrypt);
                strDecode = DesDecode(encode);
            }
            else
            {
                strDecode = "";
            }

            return strDecode;
        }
    }
}
