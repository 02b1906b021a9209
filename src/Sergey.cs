/*
 * Gives the documents folder of each language. The folders lie beside the program and are created
 * empty, with their two subfolders, when they are missing.
 */
using System;
using System.IO;

namespace SergeyLibrary
{
    public class Sergey
    {
        /// <summary>
        /// documents folder of the russian language
        /// </summary>
        /// <param name="DocumentsPath">here is written the folder</param>
        public static void Serg(ref string DocumentsPath)
        {
            DocumentsPath = Folder("Russian");
        }

        /// <summary>
        /// documents folder of the ukrainian language
        /// </summary>
        /// <param name="DocumentsPath">here is written the folder</param>
        public static void Ukr(ref string DocumentsPath)
        {
            DocumentsPath = Folder("Ukrainian");
        }

        private static string Folder(string language)
        {
            string path = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, language);
            Directory.CreateDirectory(path + "/Text documents");
            Directory.CreateDirectory(path + "/The table of semantic fragments");
            return path;
        }
    }
}
