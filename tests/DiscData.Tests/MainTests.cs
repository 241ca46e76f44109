namespace DiscData.Tests {
    using System;
    using System.Configuration;
    using System.IO;
    using System.Windows.Forms;
    using Xunit;

    public class MainTests {
        // Aponta uma chave do arquivo de configuração do programa (o do processo de teste) para o valor dado.
        internal static void SetSetting(string key, string value) {
            Configuration config = ConfigurationManager.OpenExeConfiguration(ConfigurationUserLevel.None);
            config.AppSettings.Settings.Remove(key);
            config.AppSettings.Settings.Add(key, value);
            config.Save();
            ConfigurationManager.RefreshSection("appSettings");
        }

        internal static string NewJukebox() {
            string dir = Path.Combine(Path.GetTempPath(), "jukebox-" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(Path.Combine(dir, "DATA"));
            SetSetting("JukeboxPath", dir);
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
            string dir = NewJukebox();
            string data = Path.Combine(dir, "DATA");
            string sub = Path.Combine(dir, "Sub");
            string deep = Path.Combine(sub, "Deep");
            foreach (string dvd in new string[] { Path.Combine(dir, "Delta"), Path.Combine(sub, "Foxtrot"), Path.Combine(sub, "Golf") })
                Directory.CreateDirectory(Path.Combine(dvd, "VIDEO_TS"));
            Directory.CreateDirectory(deep);
            foreach (string film in new string[] { Path.Combine(dir, "Alfa.iso"), Path.Combine(dir, "Bravo.avi"), Path.Combine(dir, "Charlie.mkv"), Path.Combine(sub, "Echo.avi"), Path.Combine(deep, "Hotel.iso") })
                File.WriteAllText(film, "");
            File.WriteAllText(Path.Combine(data, "Alfa.xml"), "<movie><localname>Zulu</localname><picture>Alfa.JPG</picture></movie>");
            File.WriteAllText(Path.Combine(data, "Foxtrot.xml"), "<movie><localname>Alfa DVD</localname><picture>Foxtrot.JPG</picture></movie>");
            File.WriteAllText(Path.Combine(data, "Charlie.xml"), "<movie><localname>");
            File.WriteAllText(Path.Combine(data, "Golf.xml"), "<movie>");

            using (Main form = new Main()) {
                form.Show();
                ((Button) form.Controls["button2"]).PerformClick();
            }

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
    }
}
