/*
 * Supplies test images from the Polimago Faces tutorial folder in a repeating sequence, either one
 * at a time through Snap or continuously while Grabbing is true, raising NewImageEvent after each
 * load. The constructor loads the first image without raising the event.
 */
using System;
using System.Threading.Tasks;
using Stemmer.Cvb;
using Stemmer.Cvb.Polimago;

namespace Faces
{
    public class ImageSource
    {
        public Image CurrentImage { get; private set; }
        private bool _grabbing;
        public bool Grabbing
        {
            get { return _grabbing; }
            set
            {
                if (_grabbing != value)
                {
                    _grabbing = value;
                    if (_grabbing) StartGrab();
                }
            }
        }
        public event EventHandler NewImageEvent;
        private int _imageCounter;

        public ImageSource()
        {
            _imageCounter = 0;
            GetNewImage();
        }

        public void Snap()
        {
            GetNewImage();
            NewImageEvent?.Invoke(this, new EventArgs());
        }

        public async void StartGrab()
        {
            while (Grabbing)
            {
                GetNewImage();
                NewImageEvent?.Invoke(this, new EventArgs());
                await Task.Delay(1);
            }
        }

        private void GetNewImage()
        {
            if (_imageCounter < 0) return;
            // Counters 0 to 76 are loaded, so after Test0076 the counter becomes 77 and the next
            // call wraps to Test0000. The two branches pad the number to four digits.
            if (_imageCounter > 76) _imageCounter = 0;
            if (_imageCounter > 9)
                CurrentImage = Image.FromFile($@"%CVB%\Tutorial\Polimago\Images\Faces\Test00{_imageCounter}.bmp");
            else
                CurrentImage = Image.FromFile($@"%CVB%\Tutorial\Polimago\Images\Faces\Test000{_imageCounter}.bmp");
            _imageCounter++;
        }
    }
}
