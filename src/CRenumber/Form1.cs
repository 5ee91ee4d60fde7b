/*
 * Turns a category text file into a .TB3 data file and checks it on the way. The two buttons open
 * the input reader and the output writer, and each adds one to progressLevel. Proceed then runs
 * readBookinfo, to build per-chapter verse slots from ChapVrse.txt, and then readCats, which
 * streams the tagged lines through the at* handlers. Those handlers share paraCode, the running
 * tag counters and the lists that collect tags, cross-references and index entries. warnError only
 * sets errorFound. readCats stops after the first handler that sets it, and Proceed then deletes
 * the output file.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using System.IO;

namespace CRenumber  // NB must keep old namespace name even though filenames and project file changed
{
    public partial class Form1 : Form
    {
        public StreamReader bookInfo;
        public string fileName,outputFile;
        public string nextItem;
        StreamReader fileRdr;        
        StreamWriter fileWrtr,logWrtr;
        /// <summary>
        /// progressLevel counts the two set-up buttons. Each button disables itself after use, so
        /// Proceed is enabled only once both have run.
        /// </summary>
        int progressLevel,
        // paragraph no, q-no, r-no etc:
            atnNo, atqNo, atrNo, atsNo,
        // count of @N,  @Q, etc. entries read:
            nN,nQ,nR,nS,nP,nC,nA,nZ;
        /// <summary>
        /// atqChar, atrChar and atsChar hold the last accepted letter at each sub-level. atqNo,
        /// atrNo and atsNo are only used as 0/1 flags meaning "no sibling yet".
        /// </summary>
        char atqChar,atrChar, atsChar;
        string nCode;
        public List<string> shortBook = new List<string>();
        public List<string> longBook = new List<string>();
        public List<string> subjIndex = new List<string>();
        public string inputFile = "";
        string paraCode = "";
        Dictionary<string, int> allTags = new Dictionary<string, int>();
        /// <summary>
        /// allBooks maps a book's short name to its position, which is the same index in longBook
        /// and bibleInfo because all three are appended in the same loop pass.
        /// </summary>
        Dictionary<string, int> allBooks = new Dictionary<string, int>();
        struct chapVerses {
            public int nVerses;
            /// <summary>
            /// vRefs has nVerses+1 entries. Entry 0 takes whole-chapter references and entry n
            /// takes verse n. Each entry starts as "&gt;" and gets "tag*" appended for each
            /// reference.
            /// </summary>
            public List<string> vRefs;
        }
        struct bkInfo {
            public string bkName;
            public int nChaps;
            public List<chapVerses> vsList;
        }
        List<string> xRefs = new List<string>();
        List<bkInfo> bibleInfo = new List<bkInfo>();
        bool errorFound;
        bool lastwasP;
        public Form1()
        {
            InitializeComponent();
            logWrtr = new StreamWriter("logfile.txt");
            logWrtr.AutoFlush = true;
        }
        /// <summary>
        /// Logs the message and closes the log, then ends the program for a fatal problem in
        /// ChapVrse.txt.
        /// </summary>
        void bkError(string err)
        {
            MessageBox.Show(err);
            logWrtr.WriteLine(err);
            logWrtr.Close();
            Application.Exit();
            Environment.Exit(1);
        }// bkError
        private void button1_Click(object sender, EventArgs e)
        {
            openFD = new OpenFileDialog();
            openFD.Filter = "Thesaurus files (*.txt)|*.txt";
            DialogResult result = openFD.ShowDialog();      // show the dialog
            if (result == DialogResult.Cancel) return;
            if (result != DialogResult.OK)return;
            fileName = openFD.SafeFileName;
            fileRdr = new StreamReader(openFD.FileName);     
            progressBox1.AppendText("Input Thesaurus file: " + fileName + "\r\n");
            logWrtr.WriteLine("Input Thesaurus file: " + fileName);
            button1.Enabled = false; progressLevel++;
            if (progressLevel >= 2)ProceedBn.Enabled = true;
        }// button1click

        private void button2_Click(object sender, EventArgs e) {
            outputFile = opFilenm.Text;
            if (outputFile.Contains(".")){
                MessageBox.Show("Name must not contain an extension. Try again.");
                opFilenm.Text = ""; return;}
            if (outputFile == ""){
                MessageBox.Show("Type name for new file. Try again.");return;}
            fileWrtr = new StreamWriter(outputFile +".TB3");
            progressBox1.AppendText("Output file: " + outputFile + ".TB3\r\n");
            logWrtr.WriteLine("Output file: " + outputFile+ ".TB3");
            button2.Enabled = false; progressLevel++;
            if (progressLevel >= 2)ProceedBn.Enabled = true;}

        private void ProceedBn_Click(object sender, EventArgs e){
            ProceedBn.Enabled = false;
            progressBox1.AppendText("Program starting\r\n");
            logWrtr.WriteLine("Program starting");
            // The order matters: the book table must be loaded before readCats, because atP looks
            // up every reference in it.
            readBookinfo(); 
            progressBox1.AppendText("ChapVrse.txt successfully read\r\n");
            logWrtr.WriteLine("ChapVrse.txt successfully read");
            bookInfo.Close();            
            readCats();
            fileRdr.Close();
            fileWrtr.Close();
            if (errorFound){
                progressBox1.AppendText("Error found - see logfile.txt\r\n");
                File.Delete(outputFile + ".TB3");
                MessageBox.Show("Program completes but no file generated");}
            
            else{
                progressBox1.AppendText(fileName + " successfully read\r\n");
                logWrtr.WriteLine(fileName + " successfully read");
                logWrtr.WriteLine(nN.ToString() + " occurrences of @N");
                logWrtr.WriteLine(nQ.ToString() + " occurrences of @Q");
                logWrtr.WriteLine(nR.ToString() + " occurrences of @R");
                logWrtr.WriteLine(nS.ToString() + " occurrences of @S");
                logWrtr.WriteLine(nP.ToString() + " occurrences of @P");
                logWrtr.WriteLine(nZ.ToString() + " Bible references");
                logWrtr.WriteLine(nC.ToString() + " occurrences of @C");
                logWrtr.WriteLine(nA.ToString() + " subject index references");
                logWrtr.WriteLine("Program completes successfully");
                MessageBox.Show("Program completes.");}
            logWrtr.Close();}// end proceedBN_click
        
        /// <summary>
        /// Each record in ChapVrse.txt is a short name line, a long name line, a chapter count,
        /// then one verse-count line per chapter. Both name lines are rejected if they parse as a
        /// number.
        /// </summary>
        void readBookinfo()
        {// read the preloaded text file containing number of chapters and verses per chapter in each book
            string fileLine;
            if (!File.Exists("ChapVrse.txt")){   
                bkError("File ChapVrse.txt does not exist in the current folder.");}
            progressBox1.AppendText("Reading ChapVrse.txt\r\n");
            logWrtr.WriteLine("Reading ChapVrse.txt");
            bookInfo = new StreamReader("ChapVrse.txt");   
            while (true)            {
                if ((fileLine = bookInfo.ReadLine()) == null)break;
                int nChaps,nverses,n2;
                if (int.TryParse(fileLine,out n2)){
                    bkError("Book name missing - " + fileLine);}
                shortBook.Add(fileLine);
                if ((fileLine = bookInfo.ReadLine()) == null){   
                    bkError("File Chapverse.txt ends prematurely.");}
                if (int.TryParse(fileLine, out n2)){
                    bkError("Book name missing - "+fileLine);}
                bkInfo thisBook;
                thisBook.bkName = fileLine;
                thisBook.vsList = new List<chapVerses>();
                longBook.Add(fileLine);
                allBooks.Add(shortBook[shortBook.Count-1], longBook.Count-1);
                if ((fileLine = bookInfo.ReadLine()) == null){  
                    bkError("File Chapverse.txt ends prematurely.");
                }
                if (!int.TryParse(fileLine, out nChaps)){    
                    bkError("Number expected, but line is " + fileLine);}
                thisBook.nChaps = nChaps;
                for (int chaps = 1; chaps <= nChaps; chaps++){
                    chapVerses x;
                    if ((fileLine = bookInfo.ReadLine()) == null){   
                        bkError("File Chapverse.txt ends prematurely.");
                    }
                    if (!int.TryParse(fileLine, out nverses)){  
                        bkError("Number expected, but line is " + fileLine);}
                    x.nVerses = nverses;
                    x.vRefs = new List<string>();
                    // The loop runs from 0 to nverses inclusive, so a 25-verse chapter gets 26
                    // slots, with slot 0 for the chapter as a whole.
                    for (int vs = 0; vs <= nverses;vs++) x.vRefs.Add(">");
                    thisBook.vsList.Add(x);
                }// end for chaps
                bibleInfo.Add(thisBook);
            }// end while
        }// end readBookinfo
        
        void readCats()
        {// controls the reading of Store categories file to write out new numbering
            string item;
            int atCnum;
            DateTime now = DateTime.Now;
            progressBox1.AppendText("Reading " + fileName + "\r\n");
            logWrtr.WriteLine("Reading " + fileName);
            // The "D" format writes the current date in long-date form on the header line.
            fileWrtr.WriteLine("Based on: "+fileName+" "+now.ToString("D"));
            do{
                nextItem = getItem();
                if (errorFound) return;     // file ended on a continuation line
                // The first two characters pick the handler, and a shorter line picks none. getItem
                // returns "@Z" at end of file, so a file without a final @Z line still ends the loop.
                item = nextItem.Length < 2 ? nextItem : nextItem.Substring(0, 2);  
                switch (item){
                case "@Z":
                break;
                case "@N":
                    atN(); nN++;        // first tag in file
                    if (errorFound) return;
                    lastwasP = false;
                break;
                case "@Q":
                    atQ();nQ++;
                     if (errorFound) return;
                    lastwasP = false;
                break;
                case "@R":
                    atR();nR++;
                     if (errorFound) return;
                    lastwasP = false;
                break;
                case "@S":
                    atS();nS++;
                    if (errorFound) return;
                    lastwasP = false;
                break;
                case "@P":
                    // lastwasP is cleared only by the @N/@Q/@R/@S cases, so @C or @A lines between
                    // two @P lines still count as "together".
                    if(lastwasP)
                        warnError(paraCode + ": Two @P sections together");
                    atP(); nP++;
                    if (errorFound) return;
                    lastwasP = true;
                break;
                case "@C":
                    atC(); nC++;
                    if (errorFound) return;
                break;                
                case "@A":
                    atA();  nA++;   
                    if (errorFound) return;
                break;
            }//end switch
           }// end do
            while (item != "@Z");// loop until last line in file (@Z)
            // Cross-references are checked only after every tag is known, so a @C may point
            // forward. Each entry is "target@source"; for "45b@12", item is "45b" and "12" is
            // reported as the place of the @C.
            foreach (string s in xRefs){        // check all cross references
                atCnum = s.IndexOf('@');
                item = s.Substring(0, atCnum);
                if (!allTags.ContainsKey(item)){
                    warnError("@C at " + s.Substring(atCnum + 1) + " refers to non-existent " + item);
                    return;
                }// end if
            }//end loop through xRefs
            // The output then has, in order, the echoed category lines, "@Z", the sorted subject
            // index and then the Bible index that bibIndex writes.
            subjIndex.Sort();
            fileWrtr.WriteLine("@Z");
            foreach (string s in subjIndex) fileWrtr.WriteLine(s);
            bibIndex();
         // end readCats
        }
        string getItem()
        {
            string nLine=fileRdr.ReadLine(),tryLine;
            if (nLine == null) return "@Z";
            while (nLine.EndsWith("-"))
            {
                if ((tryLine = fileRdr.ReadLine())==null)
                {
                    warnError("File ends prematurely.");
                    return "";
                }
                nLine = nLine.Substring(0, nLine.Length - 1);   // strip of the hypen
                nLine=nLine.Trim();                             // strip off trailing spaces
                nLine = nLine + " " + tryLine;                  // continue string after space
                                                                // in case have to repeat loop...
            }// end while
        return nLine;}// items over 80 chars long got split over two lines

        void atN()
        {// process a @N paragraph number item
            // For "@N12 text" the number is the text between index 2 and the first space, "12".
            // A line with no space, such as "@N12", gives the number up to its end.
            // The line is echoed to the output before it is validated.
            int i = (nextItem + " ").IndexOf(' ');
            fileWrtr.WriteLine(nextItem);
            string number = nextItem.Substring(2, i - 2);
            int n1;
            if (!int.TryParse(number,out n1)){
                warnError("Incorrect @N line: " + nextItem);return;}            
            // Numbering must start at 1 and rise by exactly 1. Each new @N resets the sub-level
            // flags, so the next @Q, @R or @S starts a new run.
            if (n1 != atnNo + 1){
                warnError("@N does not increment by 1: "+nextItem);return;}
            nCode = number; paraCode = nCode;
            allTags.Add(paraCode,1);
            atnNo = n1; atqNo = 0; atrNo = 0; atsNo = 0;
        }// atN
        void atQ()
        {// process a @Q paragraph type 2 number item
            fileWrtr.WriteLine(nextItem);
            if (atqNo == 0) atqNo = 1;
            else if (nextItem[2] - atqChar != 1){
                warnError("@Q does not increment by 1: " + nextItem);return;}
            atqChar = nextItem[2];
            paraCode = nCode + atqChar;
            allTags.Add(paraCode,1);
            atrNo = 0; atsNo = 0;
        }// atQ
        void atR()
        {// process a @R type 3 tag
            fileWrtr.WriteLine(nextItem);
            // An @R line repeats its parent @Q letter at index 2 and puts its own letter at index
            // 3. For example, "@Rab" under @Q "a" in paragraph 12 gives paraCode "12ab". On a
            // mismatch this check warns but carries on.
            if (nextItem[2] != atqChar)
                warnError("@R is misplaced: " + nextItem);
            if (atrNo == 0) atrNo = 1;
            else if (nextItem[3] - atrChar != 1){
                warnError("@R does not increment by 1: " + nextItem);return;}
            atrChar = nextItem[3];
            paraCode = nCode + atqChar + atrChar;
            atsNo = 0;
            allTags.Add(paraCode,1);
        }// atR
        void atS()
        {// process a @S type 4 tag
            // An @S must repeat its parent @R letter at index 3. Its own letter is at index 4.
            // Unlike @R, the line is written only after this check passes.
            if (nextItem[3] != atrChar){
                warnError("@S is misplaced: " + nextItem);return;}
            fileWrtr.WriteLine(nextItem);
            if (atsNo == 0) atsNo = 1;
            else if (nextItem[4] - atsChar != 1){
                warnError("@S does not increment by 1: " + nextItem);return;}
            atsChar = nextItem[4];
            paraCode = nCode + atqChar + atrChar + atsChar;
            allTags.Add(paraCode,1);
        }// atS
        void atA()
        {//  process an index entry starting @A            
            if (paraCode == ""){
                warnError("Cannot use this item before @N: " + nextItem);return;}
            // The index entry is the text after "@A" plus the current tag. "@Alove" in section 12a
            // becomes "love 12a", and the entries are sorted in readCats once the whole file is
            // read.
            subjIndex.Add(nextItem.Substring(2)+" "+paraCode);            
        }// atA
        void atP()
        {//  process line starting @P
            if (paraCode == ""){
                warnError("Cannot use @P before the first @N");return;}
            int n0,iStart, istart1, firstNo, inter,
                        verseNo,chapterNo,nchaps,nverses,bookno;
            string origItem;
            origItem = nextItem;
            // Each pass takes one parenthesised reference such as "(Gen 1:3)". The short name
            // before the first space is looked up in allBooks. The rest of the line after the ')'
            // is kept for the next pass.
            while ((iStart=nextItem.IndexOf('('))!=-1){    
                nextItem = nextItem.Substring(iStart);
                nZ++;       // count of all Bible references
                if ((n0 = nextItem.IndexOf(')')) == -1){
                    warnError(paraCode + ": reference does not end with ')'");
                    return;}
                string refItem = nextItem.Substring(0, n0+1);
                string id,reff=refItem;
                nextItem = nextItem.Substring(n0+1);  
                istart1 = reff.IndexOf(' ');   
                id = reff.Substring(1, istart1 - 1); 
                if (!allBooks.TryGetValue(id,out bookno)){
                    warnError(paraCode + ": Book " + refItem + " not identified");
                    return;}
                reff = reff.Substring(istart1+1);                
                inter=0;
                while (Char.IsDigit(reff[inter])) inter++;
                firstNo = int.Parse(reff.Substring(0, inter));
                reff = reff.Substring(inter);   
                // Without a colon the number is a verse in chapter 1, so "(Jude 5)" gives chapter
                // 1, verse 5. With a colon the number is the chapter. A 't' straight after the
                // colon selects slot 0; otherwise the digits after the colon give the verse.
                if (reff[0] != ':') // then is no verse no. stated
                {
                    verseNo = firstNo;
                    chapterNo = 1;
                }
                else{
                    chapterNo = firstNo;
                    if (reff[1] == 't') verseNo = 0;
                    else{
                        inter = 1;
                        while (Char.IsDigit(reff[inter])) inter++;
                        verseNo = int.Parse(reff.Substring(1, inter - 1));}// end else
                        }// end else
                        nchaps = bibleInfo[bookno].nChaps;
                        if (chapterNo > nchaps){
                            warnError(paraCode + ": Chapter number " 
                                + refItem + " out of range");
                            return;}// end if
                    nverses = bibleInfo[bookno].vsList[chapterNo-1].nVerses;
                    if (verseNo > nverses){
                        warnError(paraCode + 
                            ": verse number " + refItem + " out of range");
                        return;}// end if
                    // vsList[i] returns a copy of the struct, but vRefs is a List reference shared
                    // with the stored struct, so this append really updates bibleInfo. For
                    // example, "(Gen 1:3)" in section 12a turns slot 3 of Genesis 1 from ">" into
                    // ">12a*".
                    bibleInfo[bookno].vsList[chapterNo-1].vRefs[verseNo]
                        = bibleInfo[bookno].vsList[chapterNo-1].vRefs[verseNo] + paraCode + "*";
            }// end while more refs to find in nextItem
            // The full @P line is written back in 80-character pieces. Every piece but the last
            // ends in "-", the continuation mark that getItem joins on.
            while (origItem.Count() > 80){
                fileWrtr.WriteLine(origItem.Substring(0, 80) + "-");
                origItem =origItem.Substring(80);}
            fileWrtr.WriteLine(origItem);}// end atP
        void atC()
        {// process line starting @C
            if (paraCode == ""){
                warnError("Cannot use @C before the first @N: " + nextItem);return;}
            int spacePos;
            string xr;
            // Trailing spaces are trimmed first so that the last space-separated word is the
            // target tag. "@C see 45b" in section 12 stores "45b@12".
            nextItem = nextItem.TrimEnd();  // strip off following spaces
            spacePos = nextItem.LastIndexOf(' ');
            fileWrtr.WriteLine(nextItem);
            xr = nextItem.Substring(spacePos + 1);
            xRefs.Add(xr+"@"+paraCode);}// atC
        void bibIndex()
        {// write out Bible details
            fileWrtr.WriteLine("@Z");
            foreach (bkInfo b in bibleInfo){
                fileWrtr.WriteLine(b.bkName);
                foreach (chapVerses ch in b.vsList){
                    foreach (string s in ch.vRefs){
                        fileWrtr.WriteLine(s);
                    }
                    fileWrtr.WriteLine ("=");
                }// end loop through chapters
            }//end loop through books
            fileWrtr.WriteLine("@Z");
        }// bibIndex
        
        /// <summary>
        /// Errors here are not fatal on their own. readCats checks errorFound after each handler
        /// and stops, and ProceedBn then deletes the .TB3 file.
        /// </summary>
        void warnError(string err)
        {
            MessageBox.Show(err);
            logWrtr.WriteLine(err);
            errorFound = true;
        }
    }// end of Form1 class

    static class Program
    {
        /// <summary>
        /// The main entry point for the application.
        /// </summary>
        [STAThread]
        static void Main()
        {
            Application.EnableVisualStyles();
            Application.SetCompatibleTextRenderingDefault(false);
            Application.Run(new Form1());
        }
    }
}// end of namespace CRenumber
