/*
 * A content page whose constructor only loads its XAML-defined layout.
 */
using Plugin.Connectivity;
using Plugin.DeviceInfo;
using Xamarin.Forms;


namespace NorteRix
{
    public partial class MainPage : ContentPage
    {
        public MainPage()
        {
            InitializeComponent();
        }
    }
}
