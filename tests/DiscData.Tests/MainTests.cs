/*
 * Exercises the Main form end to end through its controls. NetMoviesStandIn starts a local python3
 * http.server over the stubs/netmovies folder, at the host and port of the URLImagesRepository
 * setting, and xUnit shares that one process across all MainTests. Each test that touches files
 * first wipes the configured jukebox folder with NewJukebox. It then fills controls, clicks a
 * button and inspects what lands under DATA: the per-film XML, the copied cover and index.htm.
 */
namespace DiscData.Tests {
    using System;
    using System.Collections.Generic;
    using System.Configuration;
    using System.Diagnostics;
    using System.IO;
    using System.Net.Sockets;
    using System.Threading;
    using System.Windows.Forms;
    using System.Xml;
    using Xunit;

    // O substituto do site NetMovies (stubs/netmovies), servido pelo python3 no endereço das capas da configuração.
    public class NetMoviesStandIn : IDisposable {
        /// <summary>
        /// Resolved five levels up from the test binary folder, so it depends on the build output
        /// layout; cover bytes are also compared against files here.
        /// </summary>
        public readonly string Folder = Path.GetFullPath(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "../../../../../stubs/netmovies"));
        public readonly string URL;
        readonly Process server;

        public NetMoviesStandIn() {
            Uri covers = new Uri(ConfigurationManager.AppSettings["URLImagesRepository"]);
            URL = covers.GetLeftPart(UriPartial.Authority) + "/";
            // Needs python3 on the PATH; the server listens on exactly the host and port the
            // configuration points at, and its stderr request log is redirected away from the test
            // output.
            server = Process.Start(new ProcessStartInfo("python3", "-m http.server " + covers.Port + " --bind " + covers.Host + " --directory " + Folder) { UseShellExecute = false, RedirectStandardError = true });
            // Polls until the port accepts a TCP connection, retrying every 100 ms; the 101st
            // failure, after about 10 seconds, rethrows and aborts the fixture.
            for (int i = 0; ; i++) {
                try {
                    new TcpClient(covers.Host, covers.Port).Close();
                    break;
                } catch (SocketException) {
                    if (i == 100)
                        throw;
                    Thread.Sleep(100);
                }
            }
        }

        public void Dispose() {
            server.Kill();
        }
    }

    /// <summary>
    /// IClassFixture makes xUnit build one NetMoviesStandIn before the first test here and dispose
    /// it after the last.
    /// </summary>
    public class MainTests : IClassFixture<NetMoviesStandIn> {
        readonly NetMoviesStandIn netMovies;

        public MainTests(NetMoviesStandIn netMovies) {
            this.netMovies = netMovies;
        }

        // A pasta do jukebox da configuração, esvaziada, só com a pasta DATA.
        static string NewJukebox() {
            // Deleted recursively, so the JukeboxPath setting used by tests must name a folder
            // holding nothing worth keeping.
            string dir = Common.JukeboxLib.getJukeboxPath();
            if (Directory.Exists(dir))
                Directory.Delete(dir, true);
            // DATA starts empty, so XML, covers or index.htm from another test cannot leak in.
            Directory.CreateDirectory(Path.Combine(dir, "DATA"));
            return dir;
        }

        [Fact]
        public void WindowOpensWithLanguagesTexts() {
            using (Main form = new Main()) {
                Assert.Equal("Importar Dados Media Center", form.Text);
                Assert.Equal("URL do filme NetMovies:", form.Controls["label1"].Text);
                Assert.Equal("Nome do arquivo sem extensão:", form.Controls["label2"].Text);
                Assert.Equal("Imagem ISO", form.Controls["rdbISO"].Text);
                Assert.Equal("Pasta DVD", form.Controls["rdbFolder"].Text);
                Assert.Equal("MKV", form.Controls["rdbMKV"].Text);
                Assert.Equal("AVI", form.Controls["rdbAVI"].Text);
                Assert.Equal("Importar", form.Controls["button1"].Text);
            }
        }

        [Fact]
        public void Button2WritesIndexOfEveryFolderSortedByLocalName() {
            // Root holds Alfa.iso, Bravo.avi, Charlie.mkv and DVD folder Delta; Sub holds Echo.avi
            // and DVD folders Foxtrot and Golf; Sub/Deep holds only Hotel.iso. VIDEO_TS and DATA
            // get no table.
            string dir = NewJukebox();
            string data = Path.Combine(dir, "DATA");
            string sub = Path.Combine(dir, "Sub");
            string deep = Path.Combine(sub, "Deep");
            foreach (string dvd in new string[] { Path.Combine(dir, "Delta"), Path.Combine(sub, "Foxtrot"), Path.Combine(sub, "Golf") })
                Directory.CreateDirectory(Path.Combine(dvd, "VIDEO_TS"));
            Directory.CreateDirectory(deep);
            foreach (string film in new string[] { Path.Combine(dir, "Alfa.iso"), Path.Combine(dir, "Bravo.avi"), Path.Combine(dir, "Charlie.mkv"), Path.Combine(sub, "Echo.avi"), Path.Combine(deep, "Hotel.iso") })
                File.WriteAllText(film, "");
            // Alfa's XML renames it Zulu, so it sorts last in the root table; Foxtrot becomes Alfa
            // DVD and moves to the top of Sub.
            File.WriteAllText(Path.Combine(data, "Alfa.xml"), "<movie><localname>Zulu</localname><picture>Alfa.JPG</picture></movie>");
            File.WriteAllText(Path.Combine(data, "Foxtrot.xml"), "<movie><localname>Alfa DVD</localname><picture>Foxtrot.JPG</picture></movie>");
            // Charlie's XML is cut off and Golf's lacks localname; both appear under their file
            // name with (erro info), while films with no XML show their bare name and an empty
            // src.
            File.WriteAllText(Path.Combine(data, "Charlie.xml"), "<movie><localname>");
            File.WriteAllText(Path.Combine(data, "Golf.xml"), "<movie>");

            using (Main form = new Main()) {
                // Show is needed because Button.PerformClick only raises Click when the button can
                // be selected, which a never-shown form's button cannot.
                form.Show();
                ((Button) form.Controls["button2"]).PerformClick();
            }

            // One table per folder with films, headed by its path relative to the jukebox after a
            // literal backslash, rows sorted by displayed name; Path.Combine keeps the inner
            // separator platform-specific.
            Assert.Equal("<html><body>"
                + "<table><tr><td><b>\\</b></td></tr>"
                + "<tr><td><image src=''>Bravo</td></tr>"
                + "<tr><td><image src=''>Charlie (erro info)</td></tr>"
                + "<tr><td><image src=''>Delta</td></tr>"
                + "<tr><td><image src='Alfa.JPG'>Zulu</td></tr></table>"
                + "<table><tr><td><b>\\Sub</b></td></tr>"
                + "<tr><td><image src='Foxtrot.JPG'>Alfa DVD</td></tr>"
                + "<tr><td><image src=''>Echo</td></tr>"
                + "<tr><td><image src=''>Golf (erro info)</td></tr></table>"
                + "<table><tr><td><b>\\" + Path.Combine("Sub", "Deep") + "</b></td></tr>"
                + "<tr><td><image src=''>Hotel</td></tr></table>"
                + "</body></html>", File.ReadAllText(Path.Combine(data, "index.htm")));
        }

        // Digita o endereço e o nome, escolhe o tipo de mídia e clica em Importar; devolve o XML salvo.
        static XmlDocument Import(Main form, string url, string name, string mediaType) {
            form.Controls["textBox1"].Text = url;
            form.Controls["textBox2"].Text = name;
            ((RadioButton) form.Controls[mediaType]).Checked = true;
            ((Button) form.Controls["button1"]).PerformClick();
            XmlDocument film = new XmlDocument();
            // The XML is found by the typed name, so importing twice under one name checks the
            // latest write.
            film.Load(Path.Combine(Common.JukeboxLib.getDataPath(), name + ".xml"));
            return film;
        }

        [Fact]
        public void Button1ImportsFilmPageCoverAndRebuildsIndex() {
            string dir = NewJukebox();
            // The empty HANCOCK.mkv makes the rebuilt index list this film, which the last
            // assertion looks for.
            File.WriteAllText(Path.Combine(dir, "HANCOCK.mkv"), "");
            using (Main form = new Main()) {
                form.Show();
                ToolStripItem status = ((StatusStrip) form.Controls["statusStrip1"]).Items[0];
                List<string> texts = new List<string>();
                // Records every status change so exactly these two messages, in order, are
                // required.
                status.TextChanged += delegate { texts.Add(status.Text); };
                string url = netMovies.URL + "filmes/hancock.html";
                XmlElement film = Import(form, url, "HANCOCK", "rdbMKV").DocumentElement;

                Assert.Equal(new string[] { "Importando dados do filme...", "Importação concluída" }, texts);
                Assert.Equal("Jukebox", film["type"].InnerText);
                Assert.Equal(url, film["sourceurl"].InnerText);
                // Image is the typed name plus the media type's upper-cased extension; the cover
                // is named after the typed name too, not the page.
                Assert.Equal("HANCOCK.MKV", film["image"].InnerText);
                Assert.Equal("HANCOCK.JPG", film["picture"].InnerText);
                Assert.Equal("Hancock", film["localname"].InnerText);
                Assert.Equal("Hancock", film["originalname"].InnerText);
                Assert.Equal("EUA", film["country"].InnerText);
                Assert.Equal("2008", film["year"].InnerText);
                Assert.Equal("Ação", film["genres"].InnerText);
                Assert.StartsWith("Hancock é um super-herói mal-humorado", film["synopsis"].InnerText);
                Assert.EndsWith("mudar a sua imagem.", film["synopsis"].InnerText);
                Assert.Equal("92 min", film["runtime"].InnerText);
                Assert.Equal("Peter Berg", film["director"].InnerText);
                Assert.Equal("Will Smith, Charlize Theron, Jason Bateman", film["cast"].InnerText);
                Assert.Equal("12 anos", film["parentalcontrol"].InnerText);
                // Rating keeps the page's comma decimal; dateadded varies per run, so only
                // non-emptiness is checked.
                Assert.Equal("4,5", film["rating"].InnerText);
                Assert.NotEqual("", film["dateadded"].InnerText);
            }
            string data = Path.Combine(dir, "DATA");
            Assert.Equal(File.ReadAllBytes(Path.Combine(netMovies.Folder, "imagens/imagemDvds/hancock.jpg")), File.ReadAllBytes(Path.Combine(data, "HANCOCK.JPG")));
            Assert.Contains("<image src='HANCOCK.JPG'>Hancock</td>", File.ReadAllText(Path.Combine(data, "index.htm")));
        }

        [Fact]
        public void Button1GivesInfoNotAvailableForSparsePageAndTakesMediaTypeExtension() {
            string dir = NewJukebox();
            using (Main form = new Main()) {
                form.Show();
                string url = netMovies.URL + "filmes/o-filme-perdido.html";
                Control txtOther = form.Controls["txtOther"];
                // txtOther is enabled only while rdbOutro is checked; the extension is typed with
                // its dot.
                Assert.False(txtOther.Enabled);
                ((RadioButton) form.Controls["rdbOutro"]).Checked = true;
                Assert.True(txtOther.Enabled);
                txtOther.Text = ".MP4";
                XmlElement film = Import(form, url, "PERDIDO", "rdbOutro").DocumentElement;

                Assert.Equal("PERDIDO.MP4", film["image"].InnerText);
                Assert.Equal("O Filme Perdido", film["localname"].InnerText);
                Assert.Equal("The Lost Film", film["originalname"].InnerText);
                // This page yields no cover, so picture is empty and no PERDIDO.JPG is written;
                // missing fields other than picture, director, synopsis and runtime read
                // Informação não disponível.
                Assert.Equal("", film["picture"].InnerText);
                Assert.Equal("", film["director"].InnerText);
                Assert.Equal("80 min", film["runtime"].InnerText);
                foreach (string node in new string[] { "country", "year", "genres", "cast", "parentalcontrol", "rating" })
                    Assert.Equal("Informação não disponível", film[node].InnerText);
                Assert.False(File.Exists(Path.Combine(dir, "DATA", "PERDIDO.JPG")));

                // Página sem país e ano, gêneros, sinopse nem duração, com capa que não é .jpg.
                film = Import(form, netMovies.URL + "filmes/sem-ficha.html", "SEMFICHA", "rdbISO").DocumentElement;
                foreach (string node in new string[] { "picture", "synopsis", "runtime" })
                    Assert.Equal("", film[node].InnerText);
                foreach (string node in new string[] { "country", "year", "genres" })
                    Assert.Equal("Informação não disponível", film[node].InnerText);
                // A genres entry without links still counts as missing.
                Assert.Equal("Informação não disponível", Import(form, netMovies.URL + "filmes/generos-sem-link.html", "SEMLINK", "rdbISO").DocumentElement["genres"].InnerText);

                // rdbFolder stores the bare name; leaving rdbOutro both disables and clears
                // txtOther.
                Assert.Equal("PERDIDO", Import(form, url, "PERDIDO", "rdbFolder").DocumentElement["image"].InnerText);
                Assert.False(txtOther.Enabled);
                Assert.Equal("", txtOther.Text);
                // Re-importing the same page with other media types rewrites image each time.
                Assert.Equal("PERDIDO.ISO", Import(form, url, "PERDIDO", "rdbISO").DocumentElement["image"].InnerText);
                Assert.Equal("PERDIDO.AVI", Import(form, url, "PERDIDO", "rdbAVI").DocumentElement["image"].InnerText);
            }
        }
    }
}
