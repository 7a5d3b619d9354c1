/*
 * Produces a translucent copy of an image by redrawing it through a color matrix.
 */
using System.Drawing;
using System.Drawing.Imaging;
using System.Windows.Forms;

namespace RenlaZo
{
    public class helper
    {
        public Image SetImgOpacity(Image imgPic, float imgOpac)
        {
            Bitmap bmpPic = new Bitmap(imgPic.Width, imgPic.Height);
            Graphics gfxPic = Graphics.FromImage(bmpPic);
            ColorMatrix cmxPic = new ColorMatrix();
            // Matrix33 scales alpha, so 0.5 halves each pixel's opacity and 1 keeps it. The source
            // image is unchanged, and the caller owns the returned bitmap.
            cmxPic.Matrix33 = imgOpac;
            ImageAttributes iaPic = new ImageAttributes();
            iaPic.SetColorMatrix(cmxPic, ColorMatrixFlag.Default, ColorAdjustType.Bitmap);
            gfxPic.DrawImage(imgPic, new Rectangle(0, 0, bmpPic.Width, bmpPic.Height), 0, 0, imgPic.Width, imgPic.Height, GraphicsUnit.Pixel, iaPic);
            gfxPic.Dispose();
            return bmpPic;
        }
    }
}
