using VelmeDor;

namespace SForce
{
    /// <summary>
    /// Writes the connector's error log.
    /// </summary>
    public class PelriVo
    {
        /// <summary>
        /// Appends the message as a line to the file fileName.txt in the folder path.
        /// </summary>
        public static void WriteErrorLog(string path, string fileName, string message)
        {
            // The folder and file name are joined with a forward slash, which Windows paths accept
            // as a separator.
            SoltazoFileRW.SoltazoWriteToStream(path + "/" + fileName + ".txt", message, true, true);
        }
    }
}
