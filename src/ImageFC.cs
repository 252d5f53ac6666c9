/*
 * An Image subclass that adds no members or behaviour of its own.
 */
using Xamarin.Forms;

namespace MTGLifeScoreboard
{
    public class ImageFC : Image
    {
        public ImageFC()
        {
        }
    }
}
