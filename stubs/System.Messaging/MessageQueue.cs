// STAND-IN for MSMQ (System.Messaging), which no Linux host has. Each queue is a folder under App_Data named
// by its path (the OCMsmqpath setting); each message sent is one text file in it, named so that they sort in
// the order sent.
using System;
using System.IO;
using System.Threading;
using System.Web.Hosting;

namespace System.Messaging
{
    /// <summary>
    /// A message queue kept as a folder of files (stand-in, see the top of this file).
    /// </summary>
    public class MessageQueue
    {
        private static long lSequence;
        private readonly string strFolder;

        public MessageQueue(string strPath)
        {
            strFolder = Path.Combine(HostingEnvironment.MapPath("~/App_Data"), strPath);
        }
        /// <summary>
        /// Writes the message as the queue's next file.
        /// </summary>
        public void Send(object objMessage)
        {
            Directory.CreateDirectory(strFolder);
            string strName = DateTime.Now.ToString("yyyyMMddHHmmssfffffff") + "-" + Interlocked.Increment(ref lSequence).ToString("D8") + ".msg";
            File.WriteAllText(Path.Combine(strFolder, strName), Convert.ToString(objMessage));
        }
    }
}
