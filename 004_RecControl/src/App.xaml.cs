/*
 * The application: its resources hold the provider of the UI texts (LanguageResources). The main
 * window it is to open is not in this tree yet.
 */
using System.Windows;

namespace RecControl
{
    public partial class App : Application
    {
    }
}
