/*
 * Tests drive Form1 only through its controls. Open writes the document and its fragment table to
 * disk, shows the form, picks the language and then the document. Create selects text in textBox1
 * and clicks button1, and Table reads the stored table back. A fragment row is name, tab, start,
 * tab, end, with inclusive positions in the plain document rather than in the displayed text. The
 * assembly attribute turns off parallel runs, so these tests and the thesaurus tests never touch
 * shared files or open forms at the same time.
 */
using System.IO;
using System.Linq;
using System.Windows.Forms;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace ZenleTra.Tests
{
    public class SemanticFragmentTests
    {
        /// <summary>
        /// The three lines of the document cover positions 0..25, 28..44 and 47..66, with the line
        /// breaks at 26..27 and 45..46. The expected table rows below rely on these numbers.
        /// </summary>
        const string Text = "Кошка — домашнее животное.\r\nОна любит молоко.\r\nСобака охраняет дом.";

        // Writes a document into the language's folder and opens it as the user does.
        static Form1 Open(bool russian, string name, string table)
        {
            // The library call fills folder through ref with the base folder of the chosen
            // language, so both files are written under that language.
            string folder = "";
            if (russian)
                SergeyLibrary.Sergey.Serg(ref folder);
            else
                SergeyLibrary.Sergey.Ukr(ref folder);
            File.WriteAllText(folder + "/Text documents/" + name + ".txt", Text);
            File.WriteAllText(folder + "/The table of semantic fragments/" + name + ".txt", table);
            Form1 form = new Form1();
            form.Show();
            (russian ? form.radioButton1 : form.radioButton2).Checked = true;
            // These tests treat choosing the name in comboBox1 as what loads the document, so the
            // language button is set first.
            form.comboBox1.SelectedItem = name;
            return form;
        }

        /// <summary>
        /// Table always reads the Russian folder, so it only matches documents opened with russian
        /// true.
        /// </summary>
        static string[] Table(string name)
        {
            string folder = "";
            SergeyLibrary.Sergey.Serg(ref folder);
            return File.ReadAllLines(folder + "/The table of semantic fragments/" + name + ".txt");
        }

        static void Create(Form1 form, string selected, int length)
        {
            // The start is found in the displayed text, which also contains fragment blocks, while
            // the length is given separately.
            form.textBox1.Select(form.textBox1.Text.IndexOf(selected), length);
            form.button1.PerformClick();
        }

        [Fact]
        public void OpenDocumentShowsFragments()
        {
            Form1 form = Open(false, "Відкрити", "СФ1\t0\t25\n");
            Assert.Equal("0", form.label1.Text);
            // A fragment is shown as a block of blank lines, its name, its text and a line of
            // underscores, placed before the rest of the text; the underscore count is left open.
            Assert.Matches("^\r\n\r\nСФ1\r\n\r\nКошка — домашнее животное.\r\n_+\r\n\r\n\r\nОна любит молоко.\r\nСобака охраняет дом.$", form.textBox1.Text);
            Assert.Equal(new object[] { "СФ1" }, form.listBox1.Items.Cast<object>());
            form.Close();
        }

        [Fact]
        public void CreateFragmentsInOrderOfStart()
        {
            Form1 form = Open(true, "Создать", "");
            // The end is inclusive: start 47 plus length 20 minus 1 gives 66.
            Create(form, "Собака охраняет дом.", 20);
            Assert.Equal(new[] { "СФ1\t47\t66" }, Table("Создать"));
            Assert.Equal("Собака охраняет дом.", form.textBox1.SelectedText);

            Create(form, "Кошка", 5);
            // The table is kept in order of start, while names follow the order of creation, so
            // СФ2 at 0..4 comes before СФ1.
            Assert.Equal(new[] { "СФ2\t0\t4", "СФ1\t47\t66" }, Table("Создать"));
            Assert.StartsWith("\r\n\r\nСФ2\r\n\r\nКошка\r\n_", form.textBox1.Text);
            Assert.Equal("Кошка", form.textBox1.SelectedText);
            Assert.Equal(new object[] { "СФ2", "СФ1" }, form.listBox1.Items.Cast<object>());
            form.Close();
        }

        [Fact]
        public void EmptySelectionRecordsNothing()
        {
            Form1 form = Open(true, "Пусто", "СФ1\t0\t4\n");
            string text = form.textBox1.Text;
            form.textBox1.Select(20, 0);
            // AddSF is called directly with an empty array, and Assert.Same checks that the same
            // array comes back when nothing is selected.
            int[,] Intron = new int[0, 2];
            Assert.Same(Intron, Interface.AddSF(Intron, form.comboBox1, form.label1, form.listBox1, form.textBox1));
            Assert.Equal(new[] { "СФ1\t0\t4" }, Table("Пусто"));
            Assert.Equal(text, form.textBox1.Text);
            form.Close();
        }

        [Fact]
        public void SelectionBehindBlocksIsMappedAndOverlapRefused()
        {
            Form1 form = Open(true, "Блоки", "СФ1\t0\t25\n");
            Create(form, "Она любит молоко.", 17);
            // "Она любит молоко." sits after the СФ1 block in the display, yet it is stored as
            // 28..44, so display positions are mapped back to document positions.
            Assert.Equal(new[] { "СФ1\t0\t25", "СФ2\t28\t44" }, Table("Блоки"));

            // From inside СФ1 into its line of underscores.
            form.textBox1.Select(form.textBox1.Text.IndexOf("животное."), 20);
            form.button1.PerformClick();
            Assert.Equal(new[] { "СФ1\t0\t25", "СФ2\t28\t44" }, Table("Блоки"));
            form.Close();
        }
    }
}
