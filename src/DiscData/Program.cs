namespace DiscData {
    using System;
    using System.Windows.Forms;

    /// <summary>
    /// Ponto de entrada principal para o aplicativo.
    /// </summary>
    internal static class Program {
        /// <summary>
        /// Especifica o ponto de entrada principal para o aplicativo.
        /// </summary>
        [STAThread]
        static void Main() {
            Application.EnableVisualStyles();
            // Must run before any window is created, or it throws InvalidOperationException.
            Application.SetCompatibleTextRenderingDefault(false);
            // Blocks until the Main form closes.
            Application.Run(new Main());
        }
    }
}
