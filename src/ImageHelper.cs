/*
 * Static helpers that turn database field values into GDI+ images and back, capture a form's
 * screen area as a bitmap, and scale images. The database path runs from GetImageFromDBField to
 * GetImageFromByteArray, while Image2ByteArray goes the other way. Failures in the conversion and
 * capture methods put the exception message into the caller's ErrorMsg and return null or an empty
 * array; the two scaling methods do not catch.
 */
using System;
using System.Drawing;
using System.IO;
using System.Windows.Forms;
using System.Drawing.Imaging;
using System.Drawing.Drawing2D;

namespace MelmeBex.CommonLibrary.GeneralLibrary
{
    /// <summary>
    /// Image相关静态类
    /// </summary>
    public class ImageHelper
    {
        /// <summary>
        /// 通过数据库字段获取Image对象
        /// </summary>
        /// <param name="fieldValue">image类型字段值</param>
        /// <param name="ErrorMsg">获取Image发生错误的信息</param>
        /// <returns></returns>
        public static Image GetImageFromDBField(object fieldValue, ref string ErrorMsg)
        {
            // Null, empty strings and types other than string or byte[] all yield null without
            // touching ErrorMsg.
            if (fieldValue == null)
            {
                return null;
            }
            else if (fieldValue is string)
            {
                if (fieldValue.ToString().Length > 0)
                {
                    // A string is treated as Base64; malformed text throws from
                    // Convert.FromBase64String here, outside any catch.
                    return GetImageFromByteArray(Convert.FromBase64String(fieldValue.ToString()), ref ErrorMsg);
                }
                else
                {
                    return null;
                }
            }
            else if (fieldValue is byte[] )
            {
                return GetImageFromByteArray((byte[])fieldValue, ref ErrorMsg);
            }
            else
            {
                return null;
            }
        }

        /// <summary>
        /// 通过数据库字段获取Image对象
        /// </summary>
        /// <param name="byteArray">image类型字段值</param>
        /// <param name="ErrorMsg">获取Image发生错误的信息</param>
        /// <returns></returns>
        public static Image GetImageFromByteArray(byte[] byteArray, ref string ErrorMsg)
        {
            MemoryStream ms;
            // Null and zero-length arrays both return null without setting ErrorMsg.
            if (byteArray == null)
            {
                return null;
            }

            if (byteArray.Length== 0)
            {
                return null;
            }

            ms = new MemoryStream();
            try
            {
                ms.Write(byteArray, 0, byteArray.Length);
                // Image.FromStream reads from the stream's start, so the stream position left at
                // the end by Write does not matter here.
                Image image = Image.FromStream(ms);
                //GDI+在Image的生存期内读取该流，成功时不关闭它
                ms = null;
                return image;
            }
            catch (System.Exception ex)
            {
                // On a decode error the stream is still non-null, so the finally block closes it.
                ErrorMsg = ex.Message;
                return null;
            }
            finally
            {
                if(ms != null)
                {
                    ms.Close();
                    ms.Dispose();
                }
            }
        }

        /// <summary>
        /// Image转Byte[]
        /// </summary>
        /// <param name="img">image对象</param>
        /// <param name="ImageFormat">imageformat</param>
        /// <param name="ErrorMsg">错误信息</param>
        /// <returns></returns>
        public static byte[] Image2ByteArray(Image img, ImageFormat ImageFormat, ref string ErrorMsg)
        {
            MemoryStream ms = new MemoryStream();
            try
            {
                // Drawing into a new Bitmap lets any Image subclass be saved in the requested
                // format.
                Bitmap bitmap = new Bitmap(img);
                bitmap.Save(ms, ImageFormat);
                bitmap.Dispose();
                byte[] byteArray = new byte[ms.Length];
                // Saving leaves the position at the end, so it is rewound before reading the bytes
                // back.
                ms.Position = 0;
                ms.Read(byteArray, 0, byteArray.Length);
                return byteArray;
            }
            catch (Exception ex)
            {
                ErrorMsg = ex.Message;
            }
            finally
            {
                if(ms != null)
                {
                    ms.Close();
                    ms.Dispose();
                }
            }

            // Reached only after an exception; callers get an empty array, never null.
            return new byte[0];
        }

        /// <summary>
        /// 窗体视图转换为图像
        /// </summary>
        /// <param name="form">窗体，一般用this</param>
        /// <param name="offsetX"></param>
        /// <param name="offsetY"></param>
        /// <param name="ErrorMsg">错误信息</param>
        /// <returns></returns>
        public static Image FormToImage(Form form, int offsetX, int offsetY, ref string ErrorMsg)
        {
            try
            {
                // The bitmap is enlarged by the offsets, and the copy begins offsetX left and
                // offsetY above the client area. Only form.Size pixels are copied, so with both
                // offsets 0 a 400x300 form yields a 400x300 image.
                Bitmap img = new Bitmap(form.Width + offsetX, form.Height + offsetY);

                Graphics g = Graphics.FromImage(img);

                g.CopyFromScreen(form.RectangleToScreen(form.ClientRectangle).Left - offsetX, form.RectangleToScreen(form.ClientRectangle).Top - offsetY, 0, 0, form.Size);
                g.Dispose();

                return img;
            }
            catch (Exception ex)
            {
                ErrorMsg = ex.Message;
            }

            return null;
        }


        /// <summary>
        /// 更改图像缩放大小，x为比例
        /// </summary>
        /// <param name="img">imgage对象</param>
        /// <param name="x">缩放比例</param>
        /// <returns></returns>
        public static Image ChangeImageSize(Image img, float x)
        {
            // Sizes are truncated: 200x100 at x = 0.5 gives 100x50, while x = 0.004 gives 0x0,
            // which makes the Bitmap constructor throw.
            Image img_after = new Bitmap((int)(x * img.Width), (int)(x * img.Height));
            Graphics g = Graphics.FromImage(img_after);
            g.CompositingQuality = CompositingQuality.HighQuality;
            g.InterpolationMode = InterpolationMode.High;
            g.SmoothingMode = SmoothingMode.HighQuality;
            // Clearing to transparent keeps any uncovered pixels empty rather than black.
            g.Clear(Color.Transparent);
            g.DrawImage(img, new Rectangle(0, 0, img_after.Width, img_after.Height), new Rectangle(0, 0, img.Width, img.Height), GraphicsUnit.Pixel);
            g.Dispose();
            return img_after;
        }

        /// <summary>
        /// 图片缩放尺寸
        /// </summary>
        /// <param name="img">原始图像</param>
        /// <param name="maxWidth">最大宽度</param>
        /// <returns></returns>
        public static Image ResizeImage(Image img, double maxWidth)
        {
            double width;
            double height;

            if (img.Width <= maxWidth)
            {
                // Images already within the limit are returned as the same instance, not a copy,
                // so callers must not dispose both.
                return img;
            }
            else
            {
                width = img.Width;
            }

            height = img.Height;
            Bitmap bmp_ = new Bitmap(img);
            // The height keeps the aspect ratio: 800x600 with maxWidth 400 gives a scale of 0.5
            // and a 400x300 result.
            double wScale = maxWidth / width;
            height = height * wScale;
            width = maxWidth;


            Bitmap bmp = new Bitmap((int)width, (int)height);
            Graphics g2 = Graphics.FromImage(bmp);
            g2.InterpolationMode = InterpolationMode.HighQualityBicubic;
            g2.DrawImage(bmp_, new Rectangle(0, 0, (int)width, (int)height), new Rectangle(0, 0, bmp_.Width, bmp_.Height), GraphicsUnit.Pixel);
            g2.Dispose();
            bmp_.Dispose();
            return bmp;
        }

    }
}
