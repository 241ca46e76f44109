namespace Common {
    using System.Configuration;
    using System.IO;

    public static class JukeboxLib {
        // Pasta do jukebox, lida do arquivo de configuração do programa, terminada por um separador.
        public static string getJukeboxPath() {
            // A missing JukeboxPath setting makes this null, and EndsWith then throws.
            string path = ConfigurationManager.AppSettings["JukeboxPath"];
            // Callers append names directly, so the separator is always added: "Jukebox" becomes
            // "Jukebox\" on Windows.
            if (!path.EndsWith(Path.DirectorySeparatorChar.ToString()))
                path += Path.DirectorySeparatorChar;
            return path;
        }

        // Pasta DATA do jukebox, criada quando ainda não existe.
        public static string getDataPath() {
            string path = getJukeboxPath() + "DATA" + Path.DirectorySeparatorChar;
            // This does nothing when the folder already exists, so every call may safely create
            // it.
            Directory.CreateDirectory(path);
            return path;
        }

        // Uma pasta de DVD tem a pasta VIDEO_TS.
        public static bool VerifyDVDFolder(string path) {
            return Directory.Exists(Path.Combine(path, "VIDEO_TS"));
        }
    }
}
