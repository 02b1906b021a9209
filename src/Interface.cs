/*
 * Handles one fragment-creation request from the form. It picks the documents folder from the
 * label text and asks CreateSemanticFile to record the selected text in that language's fragment
 * table. When that succeeds, it rebuilds the displayed text with titles and separators and scrolls
 * to the newest fragment. The fragment list box is refreshed either way.
 */
using System.Windows.Forms;
using VladLibrary;

namespace ZenleTra
{
    public class Interface
    {
        /// <summary>
        /// method for work part of programm that connect with Semantic File attribute
        /// </summary>
        /// <param name="textBox1">textbox for text document that is showing on display</param>
        /// <param name="comboBox1">Combobox that contain list of Semantic File</param>
        /// <param name="label1">label where is save index of language</param>
        /// <param name="listBox1">list that seeing user to see what is exist SFA</param>
        /// <param name="Intron">array of int that save number of start and end positions SF on display that i can decrease time of working program</param>
        /// <returns>return array here save new positions of SF on display</returns>
        public static int[,] AddSF(int[,] Intron, ComboBox comboBox1, Label label1, ListBox listBox1, TextBox textBox1)
        {
            string language = comboBox1.Text;
            // If the label holds anything other than "1" or "0", neither call below runs and
            // DocumentsPath keeps its initial value.
            string DocumentsPath = "";//here save path to document programm
            if (label1.Text == "1")//if russiang language
            {
                SergeyLibrary.Sergey.Serg(ref DocumentsPath);
            }
            else if (label1.Text == "0")
            {
                SergeyLibrary.Sergey.Ukr(ref DocumentsPath);
            }


            // Every path is the documents folder, then a fixed subfolder, then the combo box text
            // and ".txt", so the text document and its fragment table share one file name per
            // language.
            if (CreateSemanticFile.SelectedTextIntoIndexForSemanticFragmentTable(textBox1, DocumentsPath + "/The table of semantic fragments/" + language + ".txt", Intron) == true)//if semantic file was creared
            {
                Intron = GiveMeBlockStructureWithRemainElements.StartWorking(DocumentsPath + "/Text documents/" + language + ".txt", DocumentsPath + "/The table of semantic fragments/" + language + ".txt", textBox1);//marking text on semantic file

                // This runs after StartWorking so that the focus call receives the offsets of the
                // freshly rebuilt text.
                VladLibrary.Vlad.focusirovka(FocusAfterCreateSemanticFile.FindNewElementofSFT(DocumentsPath + "/The table of semantic fragments/" + language + ".txt"), textBox1, Intron);

            }
            VladLibrary.Vlad.FillListOfSF(listBox1, DocumentsPath + "/The table of semantic fragments/" + language + ".txt");
            // If the fragment was not created, the caller's array comes back unchanged.
            return Intron;
        }
    }
}
