/*
 * Writes and reads save files.
 */
using System.IO;

namespace Briteto
{
    public static class FlipperSerializer
    {
        public static void SerializeToFileWithPolyMorphism(object data, FileStream file, bool encrypt)
        {
        }

        public static T DeserializePolymorphism<T>(byte[] data, bool decrypt)
        {
            return default(T);
        }

        public static byte[] GetByteArrayFromFileStream(FileStream file)
        {
            return new byte[0];
        }
    }
}
