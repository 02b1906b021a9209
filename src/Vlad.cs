/*
 * Shows the semantic fragments: selects one of them in the text box and lists all of them.
 */
using System.IO;
using System.Windows.Forms;
using ZenleTra;

namespace VladLibrary
{
    public class Vlad
    {
        /// <summary>
        /// select text of SF on display and scroll to it
        /// </summary>
        /// <param name="row">row of SF in the table of semantic fragments</param>
        /// <param name="textBox">textbox with text document and blocks of SF</param>
        /// <param name="Intron">positions of blocks on display, two rows for every SF</param>
        public static void focusirovka(int row, TextBox textBox, int[,] Intron)
        {
            // The SF lies between the end of its title block and the start of its separator block.
            int start = Intron[row * 2, 1];
            textBox.Focus();
            textBox.Select(start, Intron[row * 2 + 1, 0] - start);
            textBox.ScrollToCaret();
        }

        /// <summary>
        /// fill list of SF
        /// </summary>
        /// <param name="listBox">list that seeing user</param>
        /// <param name="table">file adress of the table of semantic fragments</param>
        public static void FillListOfSF(ListBox listBox, string table)
        {
            listBox.Items.Clear();
            if (!File.Exists(table))
                return;
            string[,] SF = GiveMeBlockStructureWithRemainElements.ReadInformFromSemanticFragmentTable(table);
            for (int i = 0; i < SF.GetLength(0); i++)
                listBox.Items.Add(SF[i, 2]);
        }
    }
}
