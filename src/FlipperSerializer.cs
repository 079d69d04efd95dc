/*
 * Writes and reads the save files. The data is Json.NET text with every type name kept, so that a
 * value declared as a base type or object reads back as the type that was written. An encrypted
 * file is that text under AES (CBC, PKCS7 padding) with the save format's key: the random IV comes
 * first in the file, the cipher text after it.
 */
using Newtonsoft.Json;
using System;
using System.IO;
using System.Security.Cryptography;
using System.Text;

namespace Briteto
{
    public static class FlipperSerializer
    {
        private const int IV_LENGTH = 16;

        private static readonly JsonSerializerSettings settings = new JsonSerializerSettings { TypeNameHandling = TypeNameHandling.All };

        /// <summary>
        /// The save format's AES-256 key.
        /// </summary>
        private static readonly byte[] saveKey = SHA256.HashData(Encoding.UTF8.GetBytes("Briteto save data"));

        public static void SerializeToFileWithPolyMorphism(object data, FileStream file, bool encrypt)
        {
            byte[] bytes = Encoding.UTF8.GetBytes(JsonConvert.SerializeObject(data, settings));

            if (encrypt)
            {
                using (Aes aes = Aes.Create())
                {
                    aes.Key = saveKey;
                    file.Write(aes.IV, 0, IV_LENGTH);
                    bytes = aes.EncryptCbc(bytes, aes.IV);
                }
            }

            file.Write(bytes, 0, bytes.Length);
        }

        /// <summary>
        /// Throws when the data is not a save of this format, which the caller handles.
        /// </summary>
        public static T DeserializePolymorphism<T>(byte[] data, bool decrypt)
        {
            if (decrypt)
            {
                using (Aes aes = Aes.Create())
                {
                    aes.Key = saveKey;
                    data = aes.DecryptCbc(data.AsSpan(IV_LENGTH), data.AsSpan(0, IV_LENGTH));
                }
            }

            return JsonConvert.DeserializeObject<T>(Encoding.UTF8.GetString(data), settings);
        }

        public static byte[] GetByteArrayFromFileStream(FileStream file)
        {
            using (MemoryStream memory = new MemoryStream())
            {
                file.CopyTo(memory);
                return memory.ToArray();
            }
        }
    }
}
