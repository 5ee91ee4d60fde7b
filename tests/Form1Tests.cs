/*
 * xUnit tests that drive Form1 by calling its private click handlers through reflection and then
 * check the files it writes. Each test runs in a new temporary folder that becomes the current
 * directory and holds a copy of ChapVrse.txt, with a fresh Form1; Dispose undoes this. click
 * starts a timer that closes or answers every other open form while the handler blocks. proceed
 * chains picking the input, naming and saving the output and running Proceed, then returns
 * logfile.txt. Parallel runs are disabled because the current directory is shared by the whole
 * process.
 */
using System;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using CRenumber;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace MakeBibThs.Tests
{
    /// <summary>
    /// Drives Form1 as the program joins it, in a fresh folder holding the shipped ChapVrse.txt,
    /// with every message box closed by a timer.
    /// </summary>
    public class Form1Tests : IDisposable
    {
        /// <summary>
        /// oldDir is kept so Dispose can restore it; dir gets a random name, so each test has its
        /// own folder.
        /// </summary>
        readonly string oldDir = Environment.CurrentDirectory, dir = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName());
        readonly Form1 form;
        /// <summary>
        /// Counts every dialog or message box the timer handled, across all clicks in one test.
        /// </summary>
        int boxes;

        public Form1Tests()
        {
            Directory.CreateDirectory(dir);
            File.Copy(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "ChapVrse.txt"), Path.Combine(dir, "ChapVrse.txt"));
            Environment.CurrentDirectory = dir;
            // Form1 is created only after the directory switch, so any relative path it uses
            // points inside dir.
            form = new Form1();
        }

        public void Dispose()
        {
            form.Dispose();
            // Restored before the delete, so the process no longer sits inside the folder being
            // removed.
            Environment.CurrentDirectory = oldDir;
            Directory.Delete(dir, true);
        }

        /// <summary>
        /// Finds public or private instance fields; an unknown name returns null and makes get
        /// throw.
        /// </summary>
        FieldInfo field(string name) =>
            typeof(Form1).GetField(name, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);

        T get<T>(string name) => (T)field(name).GetValue(form);

        void click(string handler, Action<Form> answer = null)
        {
            // This Windows Forms timer ticks on the UI thread, so it fires only while the handler
            // runs a modal loop, such as a dialog or message box.
            var timer = new Timer { Interval = 50 };
            timer.Tick += (s, e) => {
                // The list is copied first because closing a form changes Application.OpenForms
                // during the loop.
                foreach (Form f in Application.OpenForms.Cast<Form>().Where(f => f != form).ToList()) {
                    boxes++; (answer ?? (b => b.Close()))(f); } };
            timer.Start();
            // The handler must be a non-public instance method; it gets form as sender, and its
            // exceptions come back wrapped by Invoke.
            try { typeof(Form1).GetMethod(handler, BindingFlags.Instance | BindingFlags.NonPublic)
                    .Invoke(form, new object[] { form, EventArgs.Empty }); }
            finally { timer.Dispose(); }
        }

        // picks the categories file, in a folder of its own, in button1_Click's file dialog
        void setInput(string cats)
        {
            // The path is made absolute while dir is current, so the dialog gets a full path.
            string path = Path.GetFullPath(Path.Combine("in", "cats.txt"));
            // Mono's dialog falls back to Desktop once its last folder is gone, and refuses any
            // typed path while that is missing
            Directory.CreateDirectory(Environment.GetFolderPath(Environment.SpecialFolder.DesktopDirectory));
            Directory.CreateDirectory("in");
            File.WriteAllText(path, cats);
            click("button1_Click", d => {
                // Types the path into the focused control of the dialog, then presses its Open
                // button.
                d.ActiveControl.Text = path;
                d.Controls.OfType<Button>().First(b => b.Text == "Open").PerformClick(); });
        }

        string proceed(string cats)
        {
            setInput(cats);
            // The name has no extension; the first test shows that "out" produces out.TB3.
            get<TextBox>("opFilenm").Text = "out";
            click("button2_Click");
            click("ProceedBn_Click");
            return File.ReadAllText("logfile.txt");
        }

        [Fact]
        public void SaveNameRefusesBadNamesAndEnablesProceed()
        {
            var name = get<TextBox>("opFilenm");
            // An empty name and then "out.x" each raise one box, which gives boxes == 2; the name
            // is cleared and no .TB3 file is written.
            click("button2_Click");
            name.Text = "out.x";
            click("button2_Click");
            Assert.Equal("", name.Text);
            Assert.Equal(2, boxes);
            Assert.Empty(Directory.GetFiles(".", "*.TB3"));
            setInput("@Z");
            // Choosing an input alone leaves Proceed disabled until a name is saved.
            Assert.False(get<Button>("ProceedBn").Enabled);
            name.Text = "out";
            click("button2_Click");
            Assert.True(File.Exists("out.TB3"));
            Assert.True(get<Button>("ProceedBn").Enabled);
        }

        // getItem joins a line ending in '-' to the next; atP writes the long @P back in 80-char pieces
        [Fact]
        public void ProceedWritesCategoriesSubjectIndexAndBibleIndex()
        {
            string log = proceed("@N1 Existence\n@Qa being\n@Rab state\n@Saba mode\n@Sabb form\n@Rac reality\n"
                + "@P being (Gen 1:3); (Jude 5)\n@C see 2a\n@Aexistence\n\n@Qb nonbeing\n"
                + "@P nothing at all, void and empty, without form (Gen 1:1)(Gen 1:2) and the valley -\n"
                + "of the shadow (Ps 23:t)\n@N2 Relation\n@Qa kin\n@P light (Gen 1:3)\n@Abeing\n@Z\n");
            var tb3 = File.ReadAllLines("out.TB3").ToList();
            Assert.StartsWith("Based on: cats.txt ", tb3[0]);
            Assert.Equal(new[] { "@N1 Existence", "@Qa being", "@Rab state", "@Saba mode", "@Sabb form",
                "@Rac reality", "@P being (Gen 1:3); (Jude 5)", "@C see 2a", "@Qb nonbeing",
                "@P nothing at all, void and empty, without form (Gen 1:1)(Gen 1:2) and the valle-",
                "y of the shadow (Ps 23:t)", "@N2 Relation", "@Qa kin", "@P light (Gen 1:3)",
                "@Z", "being 2a", "existence 1ac", "@Z", "Genesis" }, tb3.Skip(1).Take(19));
            // Chapter blocks are separated by "=" lines, and each block starts with slot 0 for a
            // title verse. Gen 1:3 gives no skipping and returns tb3[i + 4]. For Ps 23, i moves
            // past 22 "=" lines.
            Func<string, int, int, string> slot = (book, chap, verse) => {
                int i = tb3.IndexOf(book);
                for (int c = 1; c < chap; i++) if (tb3[i + 1] == "=") c++;
                return tb3[i + 1 + verse]; };
            Assert.Equal(">1b*", slot("Genesis", 1, 1));
            Assert.Equal(">1b*", slot("Genesis", 1, 2));
            // Gen 1:3 is cited under 1ac and under 2a, so both keys follow ">", each ending in
            // "*".
            Assert.Equal(">1ac*2a*", slot("Genesis", 1, 3));
            Assert.Equal(">", slot("Genesis", 1, 4));
            Assert.Equal(">1b*", slot("Psalms", 23, 0));
            Assert.Equal(">", slot("Psalms", 23, 1));
            Assert.Equal(">1ac*", slot("Jude", 1, 5));
            // The index ends with the last verse slot, then "=" and "@Z".
            Assert.Equal(new[] { ">", "=", "@Z" }, tb3.Skip(tb3.Count - 3));
            foreach (string s in new[] { "2 occurrences of @N", "3 occurrences of @Q", "2 occurrences of @R",
                    "2 occurrences of @S", "3 occurrences of @P", "6 Bible references", "1 occurrences of @C",
                    "2 subject index references", "Program completes successfully" })
                Assert.Contains(s, log);
        }

        [Theory]
        [InlineData("@Nx a", "Incorrect @N line: @Nx a")]
        [InlineData("@N1 a\n@N3 c", "@N does not increment by 1: @N3 c")]
        [InlineData("@N1 a\n@Qa x\n@Qc y", "@Q does not increment by 1: @Qc y")]
        [InlineData("@N1 a\n@Qa x\n@Rba y", "@R is misplaced: @Rba y")]
        [InlineData("@N1 a\n@Qa x\n@Rab y\n@Rad z", "@R does not increment by 1: @Rad z")]
        [InlineData("@N1 a\n@Qa x\n@Rab y\n@Saca z", "@S is misplaced: @Saca z")]
        [InlineData("@N1 a\n@Qa x\n@Rab y\n@Saba z\n@Sabc w", "@S does not increment by 1: @Sabc w")]
        [InlineData("@N1 a\n@P x (Tob 1:1)", "1: Book (Tob 1:1) not identified")]
        [InlineData("@N1 a\n@P x (Jude 2:1)", "1: Chapter number (Jude 2:1) out of range")]
        [InlineData("@N1 a\n@P x (Gen 1:32)", "1: verse number (Gen 1:32) out of range")]
        [InlineData("@N1 a\n@P x (Gen 1:1", "1: reference does not end with ')'")]
        [InlineData("@N1 a\n@C see 2\n@Z", "@C at 1 refers to non-existent 2")]
        [InlineData("@N1 a\n@P x\n@Ay\n@P z", "1: Two @P sections together")]
        [InlineData("@P x", "Cannot use @P before the first @N")]
        [InlineData("@C see 1", "Cannot use @C before the first @N: @C see 1")]
        [InlineData("@Ay", "Cannot use this item before @N: @Ay")]
        [InlineData("@N1 a\n@P x -", "File ends prematurely.")]
        public void ProceedOnBrokenRuleLogsItAndLeavesNoFile(string cats, string message)
        {
            // "\r" is stripped so each message is matched as a whole line whatever the line
            // endings.
            Assert.Contains(message + "\n", proceed(cats).Replace("\r", ""));
            Assert.False(File.Exists("out.TB3"));
        }
    }
}
