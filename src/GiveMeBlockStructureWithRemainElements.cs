/*
 * Rebuilds the displayed document from two files: the plain text and a tab-separated fragment
 * table. StartWorking reads both, inserts each fragment's title before its start and a line of
 * underscores after its end, and writes the result into the text box. It returns the start and end
 * offsets of every inserted block so later code can find them. The table reader is also used on
 * its own to locate fragments.
 */
using System;
using System.Linq;
using System.Windows.Forms;

namespace ZenleTra
{
    /// <summary>
    /// class for marking code into semantic file in textbox
    /// </summary>
    public static class GiveMeBlockStructureWithRemainElements
    {
        /// <summary>
        /// methods start working with this class
        /// </summary>
        /// <param name="AdressTextFile">Adress to Text document</param>
        /// <param name="adressIndex">Adress to Semantic File</param>
        /// <param name="textbox">textbox OБслугиваемый element</param>
        /// <returns>Return array here save position of SF and remaing on display, this array help when in textbox appear colored line.</returns>
        public static int[,] StartWorking(string AdressTextFile, string adressIndex, TextBox textbox)
        {
            string[,] SF = ReadInformFromSemanticFragmentTable(adressIndex);//read info from SF file
            string text = ReadText(AdressTextFile);//read text from text file

            int j = 0;
            string edge = "";
            // There are two rows per fragment. SF has three columns, so SF.Length*2/3 is twice its
            // row count; row 2i holds the title block and row 2i+1 holds the separator block.
            int[,] Intron = new int[SF.Length * 2 / 3, 2];

            //line that show edge of SF
            for (double i = 1; i < ((textbox.Size.Width - 21) / 6.135); i++)
            {
                edge += "_";
            }

            //marking code
            for (int i = 0; i < SF.Length / 3; i++)
            {
                string line = "\r\n\r\n" + SF[i, 2] + "\r\n\r\n";
                text = text.Insert(System.Convert.ToInt32(SF[i, 0]) + j, line);
                Intron[i * 2, 0] = System.Convert.ToInt32(SF[i, 0]) + j;
                j += line.Length;
                Intron[i * 2, 1] = System.Convert.ToInt32(SF[i, 0]) + j;
                line = "\r\n" + edge + "\r\n\r\n";
                // The separator goes after the end character, hence the +1.
                text = text.Insert(System.Convert.ToInt32(SF[i, 1]) + 1 + j, line);
                Intron[i * 2 + 1, 0] = System.Convert.ToInt32(SF[i, 1]) + 1 + j;
                j += line.Length;
                Intron[i * 2 + 1, 1] = System.Convert.ToInt32(SF[i, 1]) + 1 + j;
            }
            textbox.Text = text;

            return Intron;
        }

        /// <summary>
        /// method for read info from Semantic File
        /// </summary>
        /// <param name="File">file adress</param>
        /// <returns>Return array of string, here save all info about Semantic Files</returns>
        public static string[,] ReadInformFromSemanticFragmentTable(string File)
        {
            // The file is read once to size the array and again line by line. Each line needs at
            // least three tab-separated fields (title, then start, then end); otherwise words[1]
            // or words[2] throws.
            int length = System.IO.File.ReadAllLines(File).Length;
            string[,] SF = new string [length, 3];
            int j = 0;
            using (System.IO.StreamReader sr = new System.IO.StreamReader(File))
            {
                while (sr.Peek() >= 0)
                {
                    string line = sr.ReadLine();

                    string[] words = line.Split('\t');
                    SF[j, 0] = words[1];
                    SF[j, 1] = words[2];
                    SF[j, 2] = words[0];
                    j++;
                }
            }
            return SF;
        }

        /// <summary>
        /// read text from text document
        /// </summary>
        /// <param name="AdressTextFile">file adress</param>
        /// <returns>Text</returns>
        private static string ReadText(string AdressTextFile)
        {
            string text = "";
            using (System.IO.StreamReader sr = new System.IO.StreamReader(AdressTextFile))
            {
                while (sr.Peek() >= 0)
                {
                    // ReadToEnd takes the whole file on the first pass, so the loop body runs at
                    // most once, and an empty file yields an empty string.
                    text += sr.ReadToEnd();
                }
            }
            return text;
        }
    }
}
