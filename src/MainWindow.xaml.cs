/*
 * Handles the window's Open command: it lets the user pick one existing .fb2 file, loads it into a
 * FictionBook2 model, builds a FlowDocument from it with Fb2Parser, and then shows its title,
 * first author, cover and document. A cancelled dialog leaves the current book on screen.
 */
using System.Windows;
using System.Windows.Input;

// Dialogs
using Microsoft.Win32;

using EvmeVio.eBookReader.Formats.Fb2;
using EvmeVio.eBookReader.Parsers;

namespace EvmeVio.eBookReader
{
    /// <summary>
    /// Interaction logic for MainWindow.xaml
    /// </summary>
    public partial class MainWindow : Window
    {
        public MainWindow()
        {
            InitializeComponent();

            // Registering on the window routes any ApplicationCommands.Open raised inside it,
            // including its default Ctrl+O gesture, to OnOpenFile.
            this.CommandBindings.Add(
                new CommandBinding(ApplicationCommands.Open, this.OnOpenFile)
            );
        }

        private void OnOpenFile(object sender, ExecutedRoutedEventArgs args)
        {
            OpenFileDialog dlg = new OpenFileDialog();
            dlg.CheckFileExists = true;
            dlg.DefaultExt = "fb2";
            dlg.Filter = "Fiction Book 2.0 (*.fb2)|*.fb2";
            dlg.Multiselect = false;
            dlg.Title = "Open file";

            // ShowDialog returns a nullable bool that is true only when a file was confirmed; on
            // cancel nothing below runs.
            if (dlg.ShowDialog(this).Value)
            {
                // Parsing time!
                var book = new FictionBook2(dlg.FileName);

                var parser = new Fb2Parser(book);
                var doc = parser.Build();

                this.txtBookTitle.Text = book.Description.TitleInfo.BookTitle.Value;
                this.txtBookAuthors.Text = book.Description.TitleInfo.Authors[0].ToString();
                // The first cover image, decoded as the document decodes it; a book without one
                // clears the previous book's cover.
                this.imgCover.Source = (book.Description.TitleInfo.Coverpage.Count > 0)
                    ? parser.BuildBitmap(book.Description.TitleInfo.Coverpage[0])
                    : null;

                this.docReader.Document = doc;
            }
        }
    }
}
