/*
 * A content page with build-time compiled XAML; its constructor only loads the layout.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace NorteRix
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class NewPage : ContentPage
    {
        public NewPage()
        {
            InitializeComponent();
        }
    }
}
