/*
 * Records the text selected in the text box as a new semantic fragment. The selection's offsets in
 * the text box are mapped back to the plain text by taking off the inserted blocks before them.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Windows.Forms;

namespace ZenleTra
{
    /// <summary>
    /// class for create new SF from selected text
    /// </summary>
    public class CreateSemanticFile
    {
        /// <summary>
        /// write selected text into table of semantic fragments
        /// </summary>
        /// <param name="textBox">textbox with text document and blocks of SF</param>
        /// <param name="table">file adress of the table of semantic fragments</param>
        /// <param name="Intron">positions of blocks on display, two rows for every SF</param>
        /// <returns>true if new SF was written</returns>
        public static bool SelectedTextIntoIndexForSemanticFragmentTable(TextBox textBox, string table, int[,] Intron)
        {
            int start = IndexInText(textBox.SelectionStart, Intron);
            int end = IndexInText(textBox.SelectionStart + textBox.SelectionLength, Intron) - 1;
            if (end < start)//nothing of the text is selected
                return false;

            string[,] SF = File.Exists(table) ? GiveMeBlockStructureWithRemainElements.ReadInformFromSemanticFragmentTable(table) : new string[0, 3];
            List<string> lines = new List<string>();
            int place = 0;//row of new SF, rows stay in order of start
            for (int i = 0; i < SF.GetLength(0); i++)
            {
                int oldStart = Convert.ToInt32(SF[i, 0]);
                if (start <= Convert.ToInt32(SF[i, 1]) && oldStart <= end)//selection overlaps SF
                    return false;
                if (oldStart < start)
                    place = i + 1;
                lines.Add(SF[i, 2] + "\t" + SF[i, 0] + "\t" + SF[i, 1]);
            }
            lines.Insert(place, "СФ" + (lines.Count + 1) + "\t" + start + "\t" + end);
            File.WriteAllLines(table, lines);
            return true;
        }

        /// <summary>
        /// position in text document of a position on display
        /// </summary>
        private static int IndexInText(int position, int[,] Intron)
        {
            int index = position;
            for (int i = 0; i < Intron.GetLength(0); i++)
            {
                // A position inside a block counts as the one after it.
                index -= Math.Min(Intron[i, 1] - Intron[i, 0], Math.Max(0, position - Intron[i, 0]));
            }
            return index;
        }
    }
}
