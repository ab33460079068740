/*
 * Static helpers for creating folders and files, picking an unused file name, appending text, and
 * copying or moving files. The creating, writing, copying and moving methods lock on the
 * FileHandler type object, so they run one at a time across threads in the process; WriteStream is
 * the exception, since it uses a writer the caller already holds. Monitor locks are re-entrant, so
 * WriteFile and Get_StreamWriter can call CreateFolder and CreateFile while already holding the
 * lock. The writers build paths as folder + "\\" + name, create the folder and then the file if
 * missing, and open the file in append mode.
 */
using System;
using System.IO;
using System.Text;

namespace VelvoMex.Util
{
    public class FileHandler
    {
        public static void CreateFolder(string folderpath)
        {
            lock (typeof(FileHandler))
            {
                // Path.GetDirectoryName drops the last segment, so callers pass a trailing
                // separator. For C:\logs\ it yields C:\logs and that folder is created, while
                // C:\logs would only check C:.
                if (!Directory.Exists(Path.GetDirectoryName(folderpath)))
                {
                    Directory.CreateDirectory(Path.GetDirectoryName(folderpath));
                }
            }
        }

        public static string GetFileName_Front(string filename)
        {
            // Cuts at the last dot, so a.b.txt gives a.b; a name with no dot comes back unchanged.
            if (filename.IndexOf(".") != -1)
                return filename.Substring(0, filename.LastIndexOf("."));
            return filename;
        }

        public static string GetUniqueFileName(string folderPath, string filename_front, string fileextension)
        {
            // folderPath is joined without a separator, so it must end with one. Only the name is
            // returned: if report.txt and report_1.txt exist, the loop stops at i = 2 and returns
            // report_2.txt.
            string checkFilename = folderPath + filename_front + "." + fileextension;
            if (File.Exists(checkFilename))
            {
                int i = 1;

                checkFilename = folderPath + filename_front + "_1." + fileextension;

                while (File.Exists(checkFilename))
                {
                    i++;

                    checkFilename = folderPath + filename_front + "_" + i + "." + fileextension;
                }
                return filename_front + "_" + i + "." + fileextension;
            }
            return filename_front + "." + fileextension;
        }
        public static void CreateFile(string filepath)
        {
            lock (typeof(FileHandler))
            {
                // The file is created empty only when it is missing, so an existing file keeps its
                // content for the append that follows.
                if (!File.Exists(filepath))
                {
                    FileStream fs = new FileStream(filepath, FileMode.Create);
                    fs.Flush();
                    fs.Close();
                }
            }
        }
        public static void WriteFile(string writerFolderPath, string writerFileName, string messageText)
        {
            WriteFile(writerFolderPath, writerFileName, messageText, false);
        }
        public static void WriteFile(string writerFolderPath, string writerFileName, string messageText, bool overwrite)
        {
            lock (typeof(FileHandler))
            {
                //윈도우
                Encoding ec = Encoding.Default;

                CreateFolder(writerFolderPath + "\\");

                // Deleting first makes the append below start from an empty file; without
                // overwrite the text is added after the existing lines.
                if (overwrite)
                {
                    if (File.Exists(writerFolderPath + "\\" + writerFileName))
                    {
                        File.Delete(writerFolderPath + "\\" + writerFileName);
                    }
                }


                CreateFile(writerFolderPath + "\\" + writerFileName);

                using (StreamWriter sw = new StreamWriter(writerFolderPath + "\\" + writerFileName, true, ec))
                {
                    sw.WriteLine(messageText);
                    sw.Flush();
                    sw.Close();
                }
            }
        }

        /// <summary>
        /// 라인을 더추하면서 파일쓰기
        /// </summary>
        public static void WriteStream(StreamWriter sw, string messageText, bool includeNewLine)
        {
            if (includeNewLine)
            {
                sw.WriteLine(messageText);
            }
            else
            {
                sw.Write(messageText);
            }
        }

        /// <summary>
        /// 스트림 라이터 반환
        /// </summary>
        public static StreamWriter Get_StreamWriter(string writerFolderPath, string writerFileName)
        {
            Encoding encode = Encoding.GetEncoding("utf-8");

            return Get_StreamWriter(writerFolderPath, writerFileName, encode);
        }

        /// <summary>
        /// The lock covers only creating the folder, the file and the writer. The caller owns the
        /// returned writer, must dispose it, and writes through WriteStream outside the lock.
        /// </summary>
        public static StreamWriter Get_StreamWriter(string writerFolderPath, string writerFileName, Encoding encode)
        {
            lock (typeof(FileHandler))
            {
                CreateFolder(writerFolderPath + "\\");

                CreateFile(writerFolderPath + "\\" + writerFileName);

                return new StreamWriter(writerFolderPath + "\\" + writerFileName, true, encode);
            }
        }

        /// <summary>
        /// 파일 복사
        /// </summary>
        public static void FileCopy(string sourceFileName, string destFileName, bool isExistFileOverride)
        {
            lock (typeof(FileHandler))
            {
                if (File.Exists(sourceFileName))
                {
                    // Nothing happens when the source is missing. Without override, File.Copy
                    // throws if destFileName exists, while File.Delete on a missing destination
                    // does nothing.
                    if (isExistFileOverride)
                    {
                        File.Delete(destFileName);
                    }
                    File.Copy(sourceFileName, destFileName);
                }
            }
        }

        /// <summary>
        /// 파일 이동
        /// </summary>
        public static void FileMove(string sourceFileName, string destFileName, bool isExistFileOverride)
        {
            lock (typeof(FileHandler))
            {
                if (isExistFileOverride)
                {
                    File.Delete(destFileName);
                }
                File.Move(sourceFileName, destFileName);
            }

        }
    }
}
