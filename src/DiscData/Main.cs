/*
 * Imports one movie's details from a web page into an XML file and rebuilds an HTML index of the
 * local media collection. The import button fetches the page at the typed URL, cuts fields out of
 * the raw HTML by searching for fixed text markers, and fills a template XML document. It saves
 * that document as the typed name plus .xml in the data folder, downloading a cover picture there
 * when the page names one. It then walks the jukebox folder tree, pairs each ISO, AVI or MKV file
 * and each DVD folder with its saved XML, and writes index.htm. The second button only rebuilds
 * that index, and all UI text comes from one shared resource manager.
 */
namespace DiscData {
    using System;
    using System.Collections;
    using System.Collections.Generic;
    using System.ComponentModel;
    using System.Drawing;
    using System.IO;
    using System.Net;
    using System.Text;
    using System.Windows.Forms;
    using System.Xml;
    using System.Resources;
    using System.Reflection;

    /// <summary>
    /// Main window that holds the import form; the parser, the index builder and the radio-button
    /// handlers all live here and share m_ResourceManager.
    /// </summary>
    public class Main : System.Windows.Forms.Form {
        private TextBox textBox1;
        private Button button1;
        private TextBox textBox2;
        private Label label1;
        private Label label2;
        private StatusStrip statusStrip1;
        private ToolStripStatusLabel toolStripStatusLabel1;
        private RadioButton rdbISO;
        private RadioButton rdbFolder;
        private RadioButton rdbMKV;
        private RadioButton rdbAVI;
        private RadioButton rdbOutro;
        private TextBox txtOther;
        private Label label3;
        private Button button2;
        
        // Required designer variable.
        private System.ComponentModel.IContainer components = null;
        /// <summary>
        /// Looks up localized strings under the base name DiscData.Languages for the current UI
        /// culture; the constructor, the parser's "InfoNotAvailable" fallbacks and the status
        /// messages read from it.
        /// </summary>
        ResourceManager m_ResourceManager = new ResourceManager("DiscData.Languages", Assembly.GetExecutingAssembly());

        public Main() {
            //
            // Required for Windows Form Designer support
            //
            InitializeComponent();
            // Replaces the designer's default captions with resource strings, so this must run
            // after InitializeComponent has created the controls.
            this.Text = m_ResourceManager.GetString("FormTitle");
            label1.Text = m_ResourceManager.GetString("Label1");
            label2.Text = m_ResourceManager.GetString("Label2");
            rdbAVI.Text = m_ResourceManager.GetString("rdbAVI");
            rdbMKV.Text = m_ResourceManager.GetString("rdbMKV");
            rdbISO.Text = m_ResourceManager.GetString("rdbISO");
            rdbFolder.Text = m_ResourceManager.GetString("rdbFolder");  
            button1.Text  = m_ResourceManager.GetString("button1");
        }

        /// <summary>
        /// Releases designer-created components only when called from Dispose(), then lets the base
        /// form release its controls.
        /// </summary>
        protected override void Dispose( bool disposing ) {
            if( disposing && components != null ) {
                components.Dispose();
            }
            base.Dispose( disposing );
        }

        #region Código gerado pelo Windows Form Designer
        /// <summary>
        /// Método necessário para suporte ao Designer - não modifique 
        /// o conteúdo deste método com o editor de código.
        /// </summary>
        private void InitializeComponent() {
            this.textBox1 = new System.Windows.Forms.TextBox();
            this.button1 = new System.Windows.Forms.Button();
            this.textBox2 = new System.Windows.Forms.TextBox();
            this.label1 = new System.Windows.Forms.Label();
            this.label2 = new System.Windows.Forms.Label();
            this.statusStrip1 = new System.Windows.Forms.StatusStrip();
            this.toolStripStatusLabel1 = new System.Windows.Forms.ToolStripStatusLabel();
            this.rdbISO = new System.Windows.Forms.RadioButton();
            this.rdbFolder = new System.Windows.Forms.RadioButton();
            this.rdbMKV = new System.Windows.Forms.RadioButton();
            this.rdbAVI = new System.Windows.Forms.RadioButton();
            this.rdbOutro = new System.Windows.Forms.RadioButton();
            this.txtOther = new System.Windows.Forms.TextBox();
            this.label3 = new System.Windows.Forms.Label();
            this.button2 = new System.Windows.Forms.Button();
            this.statusStrip1.SuspendLayout();
            this.SuspendLayout();
            // 
            // textBox1
            // 
            this.textBox1.Location = new System.Drawing.Point(12, 32);
            this.textBox1.Name = "textBox1";
            this.textBox1.Size = new System.Drawing.Size(430, 20);
            this.textBox1.TabIndex = 0;
            this.textBox1.Text = "http://www.netmovies.com.br/filmes/hancock.html";
            // 
            // button1
            // 
            this.button1.Location = new System.Drawing.Point(12, 159);
            this.button1.Name = "button1";
            this.button1.Size = new System.Drawing.Size(75, 23);
            this.button1.TabIndex = 1;
            this.button1.Text = "Importar";
            this.button1.UseVisualStyleBackColor = true;
            this.button1.Click += new System.EventHandler(this.button1_Click);
            // 
            // textBox2
            // 
            this.textBox2.Location = new System.Drawing.Point(12, 87);
            this.textBox2.Name = "textBox2";
            this.textBox2.Size = new System.Drawing.Size(206, 20);
            this.textBox2.TabIndex = 2;
            this.textBox2.Text = "HANCOCK";
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Location = new System.Drawing.Point(9, 16);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(125, 13);
            this.label1.TabIndex = 3;
            this.label1.Text = "URL do filme NetMovies:";
            // 
            // label2
            // 
            this.label2.AutoSize = true;
            this.label2.Location = new System.Drawing.Point(9, 71);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(159, 13);
            this.label2.TabIndex = 4;
            this.label2.Text = "Nome do arquivo sem extensão:";
            // 
            // statusStrip1
            // 
            this.statusStrip1.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.toolStripStatusLabel1});
            this.statusStrip1.Location = new System.Drawing.Point(0, 196);
            this.statusStrip1.Name = "statusStrip1";
            this.statusStrip1.Size = new System.Drawing.Size(454, 22);
            this.statusStrip1.TabIndex = 5;
            // 
            // toolStripStatusLabel1
            // 
            this.toolStripStatusLabel1.Name = "toolStripStatusLabel1";
            this.toolStripStatusLabel1.Size = new System.Drawing.Size(0, 17);
            // 
            // rdbISO
            // 
            this.rdbISO.AutoSize = true;
            this.rdbISO.Checked = true;
            this.rdbISO.Location = new System.Drawing.Point(322, 67);
            this.rdbISO.Name = "rdbISO";
            this.rdbISO.Size = new System.Drawing.Size(83, 17);
            this.rdbISO.TabIndex = 6;
            this.rdbISO.TabStop = true;
            this.rdbISO.Text = "Imagem ISO";
            this.rdbISO.UseVisualStyleBackColor = true;
            this.rdbISO.CheckedChanged += new System.EventHandler(this.rdbISO_CheckedChanged);
            // 
            // rdbFolder
            // 
            this.rdbFolder.AutoSize = true;
            this.rdbFolder.Location = new System.Drawing.Point(322, 91);
            this.rdbFolder.Name = "rdbFolder";
            this.rdbFolder.Size = new System.Drawing.Size(78, 17);
            this.rdbFolder.TabIndex = 7;
            this.rdbFolder.Text = "Pasta DVD";
            this.rdbFolder.UseVisualStyleBackColor = true;
            this.rdbFolder.CheckedChanged += new System.EventHandler(this.rdbFolder_CheckedChanged);
            // 
            // rdbMKV
            // 
            this.rdbMKV.AutoSize = true;
            this.rdbMKV.Location = new System.Drawing.Point(322, 115);
            this.rdbMKV.Name = "rdbMKV";
            this.rdbMKV.Size = new System.Drawing.Size(48, 17);
            this.rdbMKV.TabIndex = 8;
            this.rdbMKV.TabStop = true;
            this.rdbMKV.Text = "MKV";
            this.rdbMKV.UseVisualStyleBackColor = true;
            this.rdbMKV.CheckedChanged += new System.EventHandler(this.rdbMKV_CheckedChanged);
            // 
            // rdbAVI
            // 
            this.rdbAVI.AutoSize = true;
            this.rdbAVI.Location = new System.Drawing.Point(322, 137);
            this.rdbAVI.Name = "rdbAVI";
            this.rdbAVI.Size = new System.Drawing.Size(42, 17);
            this.rdbAVI.TabIndex = 9;
            this.rdbAVI.TabStop = true;
            this.rdbAVI.Text = "AVI";
            this.rdbAVI.UseVisualStyleBackColor = true;
            this.rdbAVI.CheckedChanged += new System.EventHandler(this.rdbAVI_CheckedChanged);
            // 
            // rdbOutro
            // 
            this.rdbOutro.AutoSize = true;
            this.rdbOutro.Location = new System.Drawing.Point(322, 161);
            this.rdbOutro.Name = "rdbOutro";
            this.rdbOutro.Size = new System.Drawing.Size(14, 13);
            this.rdbOutro.TabIndex = 10;
            this.rdbOutro.TabStop = true;
            this.rdbOutro.UseVisualStyleBackColor = true;
            this.rdbOutro.CheckedChanged += new System.EventHandler(this.rdbOutro_CheckedChanged);
            // 
            // txtOther
            // 
            this.txtOther.Enabled = false;
            this.txtOther.Location = new System.Drawing.Point(342, 161);
            this.txtOther.Name = "txtOther";
            this.txtOther.Size = new System.Drawing.Size(43, 20);
            this.txtOther.TabIndex = 11;
            // 
            // label3
            // 
            this.label3.AutoSize = true;
            this.label3.Location = new System.Drawing.Point(392, 164);
            this.label3.Name = "label3";
            this.label3.Size = new System.Drawing.Size(31, 13);
            this.label3.TabIndex = 12;
            this.label3.Text = ".XXX";
            // 
            // button2
            // 
            this.button2.Location = new System.Drawing.Point(199, 137);
            this.button2.Name = "button2";
            this.button2.Size = new System.Drawing.Size(75, 23);
            this.button2.TabIndex = 13;
            this.button2.Text = "button2";
            this.button2.UseVisualStyleBackColor = true;
            this.button2.Click += new System.EventHandler(this.button2_Click);
            // 
            // Main
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(454, 218);
            this.Controls.Add(this.button2);
            this.Controls.Add(this.label3);
            this.Controls.Add(this.txtOther);
            this.Controls.Add(this.rdbOutro);
            this.Controls.Add(this.rdbAVI);
            this.Controls.Add(this.rdbMKV);
            this.Controls.Add(this.rdbFolder);
            this.Controls.Add(this.rdbISO);
            this.Controls.Add(this.statusStrip1);
            this.Controls.Add(this.label2);
            this.Controls.Add(this.label1);
            this.Controls.Add(this.textBox2);
            this.Controls.Add(this.button1);
            this.Controls.Add(this.textBox1);
            this.Name = "Main";
            this.Text = "Importar Dados Media Center";
            this.Load += new System.EventHandler(this.Form1_Load);
            this.statusStrip1.ResumeLayout(false);
            this.statusStrip1.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();

        }
        #endregion

        /// <summary>
        /// Downloads a cover picture by appending the file name from the page to the repository URL
        /// in the AppSettings key URLImagesRepository, and saves it in the data folder as
        /// strImagePicture plus ".JPG", the name ImportDiscData later writes into the picture node.
        /// </summary>
        public void DownloadDiscPicture(string strFileName, string strImagePicture) {
            string strURLImagesRepository = System.Configuration.ConfigurationManager.AppSettings["URLImagesRepository"];
            WebClient wc = new WebClient();
            wc.DownloadFile(strURLImagesRepository + strFileName, Common.JukeboxLib.getDataPath() + strImagePicture + ".JPG");
        }

        /// <summary>
        /// Builds the XML record for one movie: loads the template, reads the whole page as one
        /// string, and fills each node by locating fixed markers and taking the text between
        /// computed start and end indexes. Each extracted span is Substring(start, end - start +
        /// 1), so end always points at the last character kept. Every node name selected here must
        /// exist in the template, or setting InnerText on the missing node throws.
        /// </summary>
        public XmlDocument ImportDiscData(string strURL, string strImage, string strExtension) {
            XmlDocument movieData = new XmlDocument();
            movieData.LoadXml(DiscData.Resources.film);
            movieData.DocumentElement.SelectSingleNode("type").InnerText = "Jukebox";
            movieData.DocumentElement.SelectSingleNode("sourceurl").InnerText = strURL;
            // get http source
            HttpWebRequest req =
                  (HttpWebRequest) WebRequest.Create(
                  strURL);

            // get HTTP response
            HttpWebResponse resp =
                  (HttpWebResponse) req.GetResponse();

            // get the stream associated with the response
            StreamReader sr = new StreamReader(resp.GetResponseStream());
            // The whole page is held in memory as one string because every later search is an
            // IndexOf over that string.
            string Results = sr.ReadToEnd();
            sr.Close();
            resp.Close();

            // The image node records the media file name, for example "HANCOCK" + ".ISO"; for a
            // DVD folder the extension is empty, so it is just the folder name.
            movieData.DocumentElement.SelectSingleNode("image").InnerText = strImage + strExtension;
            int start;
            int end;
            // The picture is taken only when both the folder marker and a later ".jpg" exist.
            // Example: for "imagemDvds/abc.jpg", start moves 11 characters past the marker onto
            // 'a', end lands on the final 'g', and the substring is "abc.jpg".
            start = Results.IndexOf("imagemDvds/");
            if (start >= 0 && Results.IndexOf(".jpg", start) >= 0) {
                start += 11;
                end = Results.IndexOf(".jpg", start) + 3;
                string strFileName = Results.Substring(start, end - start + 1);
                DownloadDiscPicture(strFileName, strImage);
                movieData.DocumentElement.SelectSingleNode("picture").InnerText = strImage + ".JPG";
            }
            
            // get movie name
            start = Results.IndexOf("<div class=\"Filme\">");
            // 19 is the length of the Filme div tag; the local name runs up to the next '<'. The
            // original name is assumed to start six characters after the last kept character, that
            // is, right after a five-character tag that opens at that '<'.
            if (start >= 0) {
                start += 19;
                end = Results.IndexOf("<", start) - 1;
                string strLocalName = Results.Substring(start, end - start + 1).Replace(Environment.NewLine, "").Trim();
                movieData.DocumentElement.SelectSingleNode("localname").InnerText = strLocalName;
                start = end + 6;
                end = Results.IndexOf("<", start) - 1;
                string strOriginalName = Results.Substring(start, end - start + 1);
                movieData.DocumentElement.SelectSingleNode("originalname").InnerText = strOriginalName;
            }

            // get movie country and year
            string strCountryYear = "-";
            // The country and year text sits in the first span after the TituP div; 6 skips
            // "<span>". When the marker is absent the placeholder "-" is kept, and both fields
            // become "not available".
            start = Results.IndexOf("<div class=\"TituP\">");
            if (start >= 0)
                start = Results.IndexOf("<span>", start);
            if (start >= 0) {
                end = Results.IndexOf("</span>", start);
                start += 6;
                end--;
                strCountryYear = Results.Substring(start, end - start + 1).Replace(Environment.NewLine, "").Trim();
            }
            // Collapses runs of spaces left after the line breaks are removed, for example "EUA
            // -  2008" becomes "EUA - 2008".
            while (strCountryYear.IndexOf("  ") >= 0) {
                strCountryYear = strCountryYear.Replace("  ", " ");
            }
            if (strCountryYear == "-") {
                movieData.DocumentElement.SelectSingleNode("country").InnerText = m_ResourceManager.GetString("InfoNotAvailable");
                movieData.DocumentElement.SelectSingleNode("year").InnerText = m_ResourceManager.GetString("InfoNotAvailable");
            } else {

                // Splits on the first dash. For "EUA - 2008", iPos is 4, the country is
                // Substring(0, 3) = "EUA" and the year is "2008". With no dash, iPos is -1, so the
                // country is "not available" and the year is the whole text, since Substring(0)
                // returns it all.
                int iPos = strCountryYear.IndexOf("-");

                string strCountry;
                if (iPos > 0)
                    strCountry = strCountryYear.Substring(0, iPos - 1).Trim();
                else
                    strCountry = m_ResourceManager.GetString("InfoNotAvailable");

                string strYear;
                if (iPos + 1 <= strCountryYear.Length)
                    strYear = strCountryYear.Substring(iPos + 1).Trim();
                else
                    strYear = m_ResourceManager.GetString("InfoNotAvailable");

                movieData.DocumentElement.SelectSingleNode("country").InnerText = strCountry;
                movieData.DocumentElement.SelectSingleNode("year").InnerText = strYear;
            }

            // get movie genres
            start = Results.IndexOf("<strong>Gêneros:</strong>");
            // The genre link counts only when it occurs before the genre block's closing div;
            // otherwise, or when the label is missing, the node gets the "not available" text.
            // Only the first link's text is taken.
            int pageRangeGenre = -1;
            if (start >= 0) {
                pageRangeGenre = Results.IndexOf("</div>", start);
                start = Results.IndexOf("<a", start);
            }
            if (start >= 0 && start < pageRangeGenre) {
                start = Results.IndexOf("\">", start);
                end = Results.IndexOf("</a>", start);
                start += 2;
                end--;
                string strGenres = Results.Substring(start, end - start + 1);
                movieData.DocumentElement.SelectSingleNode("genres").InnerText = strGenres;
            } else {
                movieData.DocumentElement.SelectSingleNode("genres").InnerText = m_ResourceManager.GetString("InfoNotAvailable");
            }

            // get synopsis
            start = Results.IndexOf("<div class=\"sinopR\">");
            // 20 is the length of the sinopR div tag; the synopsis runs up to the next link, with
            // line breaks and the temporadas marker comment removed.
            if (start >= 0) {
                end = Results.IndexOf("<a", start);
                start += 20;
                end--;
                string strSynopsis = Results.Substring(start, end - start + 1).Replace(Environment.NewLine, "").Replace("<!--Box Temporadas-->", "").Trim();
                movieData.DocumentElement.SelectSingleNode("synopsis").InnerText = strSynopsis;
            }
 
            // get runtime
            start = Results.IndexOf("<strong>Duração do Filme:</strong>");
            // 34 is the length of the bold runtime label, so the value is the text between that
            // label and the next closing div.
            if (start >= 0) {
                end = Results.IndexOf("</div>", start);
                start += 34;
                end--;
                string strRuntime = Results.Substring(start, end - start + 1).Replace(Environment.NewLine, "").Trim();
                movieData.DocumentElement.SelectSingleNode("runtime").InnerText = strRuntime;
            }

            // get director names
            start = Results.IndexOf("<div class=\"tit\">Diretor</div>");
            // 30 skips the Diretor title div; the name is the text of the first link after it,
            // between its '">' and '</a>'.
            if (start >= 0) {
                start += 30;
                start = Results.IndexOf("\">", start);
                end = Results.IndexOf("</a>", start);
                start += 2;
                end--;
                string strDirector = Results.Substring(start, end - start + 1).Replace(Environment.NewLine, "").Trim();
                movieData.DocumentElement.SelectSingleNode("director").InnerText = strDirector;
            }
            // get actors names
            string strCast = ""; 
            // 29 skips the Elenco title div. Each loop pass takes the text of the next link after
            // start and appends it with ", "; the loop stops once the rptElenco repeater id no
            // longer appears at or after start.
            start = Results.IndexOf("<div class=\"tit\">Elenco</div>");
            if (start >= 0) {
                start += 29;
                while(Results.IndexOf("ctl00_ContentPlaceConteudo_rptElenco",start) > 0) {
                    start = Results.IndexOf("\">", start);
                    end = Results.IndexOf("</a>", start);
                    start += 2;
                    end--;
                    if (strCast == "")
                        strCast = Results.Substring(start, end - start + 1).Replace(Environment.NewLine, "").Trim();
                    else
                        strCast = strCast + ", " +  Results.Substring(start, end - start + 1).Replace(Environment.NewLine, "").Trim();
                }
            }
            if (strCast == "")
                movieData.DocumentElement.SelectSingleNode("cast").InnerText = m_ResourceManager.GetString("InfoNotAvailable");
            else
                movieData.DocumentElement.SelectSingleNode("cast").InnerText = strCast;
            
            // get parental control
            string strParentalControl = "";
            // The rating text follows the first '>' after the classification repeater id and runs
            // to the next '<'; an empty result becomes "not available".
            start = Results.IndexOf("ctl00_ContentPlaceConteudo_rptClassicacao");
            if (start >= 0) {
                end = Results.IndexOf(">", start);
                if (end >= 0) {
                    end++;
                    start = Results.IndexOf("<", end);
                    strParentalControl = Results.Substring(end, start - end).Trim();
                }
            }
            if (strParentalControl == "")
                movieData.DocumentElement.SelectSingleNode("parentalcontrol").InnerText = m_ResourceManager.GetString("InfoNotAvailable");
            else
                movieData.DocumentElement.SelectSingleNode("parentalcontrol").InnerText = strParentalControl;

            // get rating
            string strRating = "";
            // 21 skips the ISTstar div; "Média " and every colon are stripped from the text before
            // the next '<', leaving only the score.
            start = Results.IndexOf("<div class=\"ISTstar\">");
            if (start >= 0) {
                start += 21;
                end = Results.IndexOf("<", start);
                if (end >= 0) {
                    end--;
                    strRating = Results.Substring(start, end - start + 1).Trim().Replace("Média ","").Replace(":","");
                }
            }

            if (strRating == "")
                movieData.DocumentElement.SelectSingleNode("rating").InnerText = m_ResourceManager.GetString("InfoNotAvailable");
            else
                movieData.DocumentElement.SelectSingleNode("rating").InnerText = strRating;

            // The "u" format writes the local time in the sortable pattern yyyy-MM-dd HH:mm:ssZ
            // without converting it to UTC.
            movieData.DocumentElement.SelectSingleNode("dateadded").InnerText = DateTime.Now.ToString("u");

            return movieData;
        }


        /// <summary>
        /// Runs a whole import on the UI thread. Refresh forces the start message to paint before
        /// the blocking download begins.
        /// </summary>
        private void button1_Click(object sender, EventArgs e) {
   
            toolStripStatusLabel1.Text = m_ResourceManager.GetString("ImportStart");
            statusStrip1.Refresh();

            XmlDocument xDoc;
            string URL = textBox1.Text;
            string ImageFileName = textBox2.Text;
            string ImageExtension;
            // Maps the checked radio button to the extension stored in the image node; the "other"
            // choice appends txtOther's text exactly as typed.
            if (rdbISO.Checked == true)
                ImageExtension = ".ISO";
            else if (rdbFolder.Checked == true)
                ImageExtension = "";
            else if (rdbAVI.Checked == true)
                ImageExtension = ".AVI";
            else if (rdbMKV.Checked == true)
                ImageExtension = ".MKV";
            else
                ImageExtension = txtOther.Text;

            // The XML is saved under the typed name so that AddFileToList and IndexPageFolder can
            // find it again by the media file or folder name.
            xDoc = ImportDiscData(URL, ImageFileName, ImageExtension);
            xDoc.Save(Common.JukeboxLib.getDataPath() + ImageFileName + ".xml");

            // The index is rebuilt after the save so the new record is already on disk when it is
            // listed.
            CreateIndexPage();

            toolStripStatusLabel1.Text = m_ResourceManager.GetString("ImportEnd");
        }
        /// <summary>
        /// Writes the index for the whole jukebox tree to index.htm in the data folder, overwriting
        /// any earlier file and encoding it as UTF-16.
        /// </summary>
        private void CreateIndexPage() {
            string dvdDir = Common.JukeboxLib.getJukeboxPath();
            string strPage = string.Empty;

            strPage = "<html><body>";
            strPage += IndexPageFolder(dvdDir, dvdDir);
            strPage += "</body></html>";

            StreamWriter report = new StreamWriter(Common.JukeboxLib.getDataPath() + "index.htm", false, Encoding.Unicode);
            report.Write(strPage);
            report.Close();

        }
        /// <summary>
        /// Returns one HTML table for dvdDir followed by the tables of its subfolders. raiz stays
        /// the jukebox root through the recursion so headings can be shown relative to it. One
        /// XmlDocument is reloaded for each entry before a Disc2 is built from it.
        /// </summary>
        private string IndexPageFolder(string dvdDir, string raiz) {
            XmlDocument film = new XmlDocument();


            ArrayList tempList = new ArrayList();
            DirectoryInfo ISODir = new DirectoryInfo(dvdDir);

            FileInfo[] fInfoArray;

            //get all files from the directory
            //and add all Iso files to a list
            fInfoArray = ISODir.GetFiles("*.iso");
            for (int i = 0; i < fInfoArray.Length; i++) {
                AddFileToList(ref film, ref fInfoArray[i], ref tempList);
            }

            //get all files from the directory
            //and add all AVI files to a list
            fInfoArray = ISODir.GetFiles("*.avi");
            for (int i = 0; i < fInfoArray.Length; i++) {
                AddFileToList(ref film, ref fInfoArray[i], ref tempList);
            }

            //get all files from the directory
            //and add all MKV files to a list
            fInfoArray = ISODir.GetFiles("*.mkv");
            for (int i = 0; i < fInfoArray.Length; i++) {
                AddFileToList(ref film, ref fInfoArray[i], ref tempList);
            }

            DirectoryInfo[] dInfoArray;

            //get all subdirectory from the directory
            //and add all DVD directories to a list
            dInfoArray = ISODir.GetDirectories();

            for (int i = 0; i < dInfoArray.Length; i++) {
                // A subfolder that passes VerifyDVDFolder is listed as a movie, and its name is
                // used to find the XML; any folder named DATA, in any case, is skipped.
                if (dInfoArray[i].Name.ToUpper() != "DATA" && Common.JukeboxLib.VerifyDVDFolder(dInfoArray[i].FullName)) {
                    string strImageFileName = dInfoArray[i].Name;
                    string strFileName = Common.JukeboxLib.getDataPath() + strImageFileName + ".xml";
                    if (System.IO.File.Exists(strFileName)) {
                        try {
                            film.Load(strFileName);
                            tempList.Add(new Common.Disc2(film));
                        }catch {
                            film.LoadXml(DiscData.Resources.film);
                            film.DocumentElement.SelectSingleNode("localname").InnerText = strImageFileName + " (erro info)";
                            film.DocumentElement.SelectSingleNode("image").InnerText = dInfoArray[i].Name;
                            tempList.Add(new Common.Disc2(film));
                        }
                    } else {
                        film.LoadXml(DiscData.Resources.film);
                        film.DocumentElement.SelectSingleNode("localname").InnerText = strImageFileName;
                        film.DocumentElement.SelectSingleNode("image").InnerText = dInfoArray[i].Name;
                        tempList.Add(new Common.Disc2(film));
                    }
                }
            }

            // Sorting with DiscComparer2 puts files and DVD folders from this directory into one
            // order before the rows are written.
            tempList.Sort(new Common.DiscComparer2());

            string strPage = "<table>";
            // Shows the folder relative to the root: with root "D:\Movies", "D:\Movies" shows as
            // "\" and "D:\Movies\Kids" as "\\Kids".
            strPage += "<tr><td><b>" + dvdDir.Replace(raiz,"\\") + "</b></td></tr>";
            foreach (Common.Disc2 movie in tempList) {
                strPage += "<tr><td><image src='" + movie._Picture  + "'>" + movie._LocalName + "</td></tr>";
            }
            strPage += "</table>";

            // Recurses only into folders that are not DVD folders and not DATA, so a DVD folder's
            // own subfolders are never scanned.
            dInfoArray = ISODir.GetDirectories();
            for (int i = 0; i < dInfoArray.Length; i++) {
                if (dInfoArray[i].Name.ToUpper() != "DATA" && !Common.JukeboxLib.VerifyDVDFolder(dInfoArray[i].FullName)) {
                    strPage += IndexPageFolder(dInfoArray[i].FullName, raiz);
                }
            }
            return strPage;
        }

        /// <summary>
        /// Adds one media file to the list. The XML saved for it is loaded when possible; when
        /// loading fails the template gets the name plus " (erro info)", and when no XML exists the
        /// template gets the bare name.
        /// </summary>
        private void AddFileToList(ref XmlDocument film, ref FileInfo x, ref ArrayList tmpList) {
            // Strips the extension to get the record name, for example "Hancock.iso" minus ".iso"
            // gives "Hancock", whose record is Hancock.xml.
            string strImageFileName = x.Name.Remove(x.Name.Length - x.Extension.Length);
            string strFileName = Common.JukeboxLib.getDataPath() + strImageFileName + ".xml";
            if (System.IO.File.Exists(strFileName)) {
                try {
                    film.Load(strFileName);
                    tmpList.Add(new Common.Disc2(film));
                } catch {
                    film.LoadXml(DiscData.Resources.film);
                    film.DocumentElement.SelectSingleNode("localname").InnerText = strImageFileName + " (erro info)";
                    film.DocumentElement.SelectSingleNode("image").InnerText = x.Name;
                    tmpList.Add(new Common.Disc2(film));
                }
            } else {
                film.LoadXml(DiscData.Resources.film);
                film.DocumentElement.SelectSingleNode("localname").InnerText = strImageFileName;
                film.DocumentElement.SelectSingleNode("image").InnerText = x.Name;
                tmpList.Add(new Common.Disc2(film));
            }
        }
        private void Form1_Load(object sender, EventArgs e) {

        }

        /// <summary>
        /// Only enables the free-text extension box; it is cleared and disabled again by the
        /// handlers of the other four buttons when they become checked.
        /// </summary>
        private void rdbOutro_CheckedChanged(object sender, EventArgs e) {
            RadioButton x = (RadioButton) sender;
            if (x.Checked == true)
                txtOther.Enabled = true;
        }

        /// <summary>
        /// Runs on both check and uncheck, so the test keeps the box's clearing to the button that
        /// was just selected.
        /// </summary>
        private void rdbAVI_CheckedChanged(object sender, EventArgs e) {
            RadioButton x = (RadioButton) sender;
            if (x.Checked == true) {
                txtOther.Text = "";
                txtOther.Enabled = false;
            }

        }

        private void rdbMKV_CheckedChanged(object sender, EventArgs e) {
            RadioButton x = (RadioButton) sender;
            if (x.Checked == true) {
                txtOther.Text = "";
                txtOther.Enabled = false;
            }

        }

        private void rdbFolder_CheckedChanged(object sender, EventArgs e) {
            RadioButton x = (RadioButton) sender;
            if (x.Checked == true) {
                txtOther.Text = "";
                txtOther.Enabled = false;
            }

        }

        private void rdbISO_CheckedChanged(object sender, EventArgs e) {
            RadioButton x = (RadioButton) sender;
            if (x.Checked == true) {
                txtOther.Text = "";
                txtOther.Enabled = false;
            }

        }

        private void button2_Click(object sender, EventArgs e) {
            CreateIndexPage();
        }
    }
}
