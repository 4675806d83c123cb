/*
 * Turns a Hashtable into JSON, encrypts its UTF-8 bytes with Rijndael in CBC mode and returns
 * Base64 text. It also reverses that for received bytes, producing a string-keyed Dictionary.
 * encrypt and decrypt share one layout, a fresh random IV followed by the ciphertext, and take
 * their key from m_cKey. getMazi reuses encrypt to make one Base64 code per index. In the two
 * object conversions, failures are logged and return null.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Security.Cryptography;
using System.Text;

namespace MileZa.Net
{
    class AMFSerialize
    {

        /// <summary>
        /// Its UTF-8 byte length must be a legal AES key size (16, 24 or 32), or setting Key
        /// throws.
        /// </summary>
        static string m_cKey = "REPLACE_WITH_KEY";
        public static string ObjToStr (object obj)
        {
            try
            {

                // An argument that is not a Hashtable throws here; the catch logs it and the
                // method returns null.
                Hashtable objParams = (Hashtable)obj;
                string jsonStr = LitJsonMapper.ToJson(objParams);

                byte[] bufferMessage = Encoding.UTF8.GetBytes(jsonStr);
                return encrypt(bufferMessage, m_cKey);

            }
            catch (Exception e)
            {
                UnityEngine.Debug.LogError("AMFSerialize.ObjToStr: " + e.Message);
            }
            return null;
        }

		public static object byteToObj (byte[] msgBytes)
		{
            try
            {
                // The payload is Base64 text, so ASCII decoding suffices; an empty payload makes
                // decrypt return null and the next line throw, ending in null.
                string revStr = Encoding.ASCII.GetString(msgBytes);
                byte[] bufferJson2 = decrypt(revStr, m_cKey);          
                string jsonStr2=Encoding.UTF8.GetString(bufferJson2);
                
                Hashtable objParams = LitJsonMapper.ToObj(jsonStr2);
                Dictionary<string, object> item = new Dictionary<string, object>();
                // Hashtable keys are unique, so Add meets no duplicate; a non-string key fails the
                // cast and also yields null.
                foreach (string key2 in objParams.Keys)
                {
                    item.Add(key2, objParams[key2]);
                }
                return item;
            }
            catch (Exception e)
            {
                UnityEngine.Debug.LogError("AMFSerialize.byteToObj: " + e.Message);
            }
            
		    return null;         
		}

		public static string getMazi(int libaoid,int maCount,int startindex)
		{
            string[] ma = new string[maCount];

            byte[] marecv = new byte[8];
            string strAll = string.Empty;
            for (int m = 0; m < maCount; m++)
            {

                // Bytes are reversed so that, on a little-endian host, the value is written
                // big-endian: 1 becomes 00 00 00 01.
                byte[] tmp1 = BitConverter.GetBytes(libaoid);
                marecv[0] = tmp1[3];
                marecv[1] = tmp1[2];
                marecv[2] = tmp1[1];
                marecv[3] = tmp1[0];

                tmp1 = BitConverter.GetBytes(startindex + m);
                marecv[4] = tmp1[3];
                marecv[5] = tmp1[2];
                marecv[6] = tmp1[1];
                marecv[7] = tmp1[0];

                // The 8 bytes are zero-filled to one 16-byte block and prefixed with a 16-byte IV,
                // giving 32 bytes, or 44 Base64 characters. With startindex 5 and maCount 2,
                // indexes 5 and 6 are encoded.
                ma[m] = encrypt(marecv, m_cKey);
                strAll += ma[m];
                strAll += "\r\n";
            }
            return strAll;
		}
        public static string encrypt(byte[] toEncryptArray,string key)
        {
            using (RijndaelManaged baseDes = new RijndaelManaged())
            {
                baseDes.Key = Encoding.UTF8.GetBytes(key);
                baseDes.GenerateIV();   // 每条消息一个新的随机IV，放在密文前面
                baseDes.Mode = CipherMode.CBC;
                baseDes.Padding = PaddingMode.Zeros;
                using (ICryptoTransform cTransform = baseDes.CreateEncryptor())
                {
                    Byte[] resultArray = cTransform.TransformFinalBlock(toEncryptArray, 0, toEncryptArray.Length);
                    Byte[] ivAndResult = new Byte[baseDes.IV.Length + resultArray.Length];
                    baseDes.IV.CopyTo(ivAndResult, 0);
                    resultArray.CopyTo(ivAndResult, baseDes.IV.Length);
                    return Convert.ToBase64String(ivAndResult, 0, ivAndResult.Length);
                }
            }
        }
        //解密
        public static byte[] decrypt(string str,string key)
        {
            if (string.IsNullOrEmpty(str))
            {
                return null;
            }
            byte[] toEncryptArray = Convert.FromBase64String(str);
            using (RijndaelManaged baseDes =new RijndaelManaged())
            {               
                baseDes.Key = Encoding.UTF8.GetBytes(key);
                // The first BlockSize/8 bytes (16 with the default 128-bit block) are the IV
                // written by encrypt; input shorter than that throws in Array.Copy.
                byte[] iv = new byte[baseDes.BlockSize / 8];   // 密文前面是加密时的IV
                Array.Copy(toEncryptArray, iv, iv.Length);
                baseDes.IV = iv;
                baseDes.Mode = CipherMode.CBC;
                baseDes.Padding = PaddingMode.Zeros;
                using (ICryptoTransform cTransform = baseDes.CreateDecryptor())
                {
                    // Zero padding is not stripped, so the result keeps the trailing zero bytes
                    // that filled the last block.
                    byte[] resultArray = cTransform.TransformFinalBlock(toEncryptArray, iv.Length, toEncryptArray.Length - iv.Length);
                    return resultArray;
                }
            }
            
        }


        static public void Start() { }

		public static void printObj(string name,object obj)
		{
            IDictionary objParams = (IDictionary)obj;

            string allContent = string.Empty;
			// obj must be an IDictionary whose "v" entry is an object array or null; a null array
			// leaves allContent empty.
			object[] objts  = (object[])objParams["v"];			

			if(null != objts && objts.Length > 0)
			{
				foreach (object objt in objts)
				{
					if(null == objt){
                        allContent += "[object: null]";					
					}
					else{
                        allContent += "[" + objt.GetType() + ": " + objt + "]";				
					}
				}
			}
		}        
    }
}
