using System;
using System.Drawing;
using System.Drawing.Imaging;
using System.Windows.Forms;
using Xunit;

namespace MelmeBex.CommonLibrary.GeneralLibrary.Tests
{
    public class ImageHelperTests
    {
        [Fact]
        public void ImagesFromBytesToBytesAndResized()
        {
            string error = null;
            byte[] png;
            using (var bitmap = new Bitmap(40, 20))
            {
                bitmap.SetPixel(1, 1, Color.Red);
                png = ImageHelper.Image2ByteArray(bitmap, ImageFormat.Png, ref error);
            }
            Assert.Equal(0x89, png[0]);

            Image fromBytes = ImageHelper.GetImageFromDBField(png, ref error);
            Image fromBase64 = ImageHelper.GetImageFromDBField(Convert.ToBase64String(png), ref error);
            Assert.Equal(new Size(40, 20), fromBytes.Size);
            Assert.Equal(new Size(40, 20), fromBase64.Size);
            Assert.Null(error);
            Assert.Null(ImageHelper.GetImageFromByteArray(new byte[] { 1, 2, 3 }, ref error));
            Assert.NotNull(error);

            Assert.Equal(new Size(20, 10), ImageHelper.ChangeImageSize(fromBytes, 0.5f).Size);
            Assert.Equal(new Size(10, 5), ImageHelper.ResizeImage(fromBytes, 10).Size);
            Assert.Same(fromBytes, ImageHelper.ResizeImage(fromBytes, 100));
        }

        [Fact]
        public void FormToImageTakesAShownForm()
        {
            using (var form = new Form { Width = 120, Height = 80, BackColor = Color.Blue })
            {
                form.Show();
                Application.DoEvents();
                string error = null;
                Image shot = ImageHelper.FormToImage(form, 2, 3, ref error);
                Assert.Null(error);
                Assert.Equal(new Size(form.Width + 2, form.Height + 3), shot.Size);
            }
        }
    }
}
