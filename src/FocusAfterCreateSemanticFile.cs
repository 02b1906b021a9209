/*
 * Finds the table row of the newest fragment by following the numbered titles "СФ1", "СФ2" and so
 * on.
 */
using System.Windows.Forms;

namespace ZenleTra
{
    /// <summary>
    /// class for focusing on togerher object after create SF in app
    /// </summary>
    public class FocusAfterCreateSemanticFile
    {
        /// <summary>
        /// for search where was added new SF in tabel that i can focusing on them
        /// </summary>
        /// <param name="File">file adress</param>
        /// <returns>Return index of new SF</returns>
        public static int FindNewElementofSFT(string File)
        {
            string[,] SF = GiveMeBlockStructureWithRemainElements.ReadInformFromSemanticFragmentTable(File);

            int number = 1;
            int newRow = 0;

            // Each match records its row and restarts the scan from row 0 (i becomes -1, then 0)
            // to look for the next number. The scan ends when a number is absent. For titles СФ2,
            // СФ1 it returns 0, and if СФ1 is missing it also returns 0.
            for (int i = 0; i < SF.GetLength(0); i++)
            {
                if ("СФ" + number.ToString() == SF[i, 2])
                {
                    newRow = i;
                    i = -1;
                    number++;
                }
            }

            return newRow;
        }
    }
}
