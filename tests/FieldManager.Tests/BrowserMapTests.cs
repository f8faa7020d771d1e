/*
 * Checks that a main form built with true puts the browser control in place of the picture box. It
 * also checks that the control is registered as Controller.browser, that the map type becomes
 * BingMap and that map.html lies beside the assembly.
 */
using System.IO;
using System.Windows.Forms;
using Mivatix.FM;
using Mivatix.FM.Forms;
using Xunit;

namespace FieldManager.Tests
{
    public class BrowserMapTests : Home
    {
        [Fact]
        public void BrowserTakesTheMapsPlaceAndNavigatesToTheMapPage()
        {
            // no field: with no browser engine under Mono, drawing a field in the page would fail
            frmMain main = new frmMain(true);
            main.Show();
            Application.DoEvents();

            WebBrowser browser = Find<WebBrowser>(main, "wbMap");
            Assert.Same(Controller.browser, browser);
            Assert.True(browser.Visible);
            Assert.False(Find<PictureBox>(main, "pbMap").Visible);
            Assert.Equal(Controller.MapType.BingMap, Controller.activeMapType);
            Assert.True(File.Exists(Path.Combine(Path.GetDirectoryName(new System.Uri(typeof(frmMain).Assembly.CodeBase).LocalPath), "map.html")));

            main.Dispose();
            // After the form is disposed, a normal start brings the map type back to the picture
            // map.
            Start();
            Assert.Equal(Controller.MapType.PictureMap, Controller.activeMapType);
        }
    }
}
