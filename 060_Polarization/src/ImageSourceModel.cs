/*
 * Wraps the loaded image source and, when that image comes from a device, drives acquisition on
 * the device's stream as either a continuous grab loop or a single snapshot. Each path raises
 * ImageSnapped once a new image has arrived. The event carries no data, so handlers go back to
 * SourceImage. StopGrab only sets a flag, and the loop reads it before its next wait, so a stop
 * takes effect after the current wait ends.
 */
using Stemmer.Cvb.Async;
using Stemmer.Cvb.Driver;
using Stemmer.Cvb.Utilities;
using System;

namespace Polarization
{
    public class ImageSourceModel
    {
        private Stemmer.Cvb.Image _sourceImage;
        /// <summary>
        /// A new source ends a grab on the old one, so the old camera does not go on streaming.
        /// </summary>
        public Stemmer.Cvb.Image SourceImage
        {
            get { return _sourceImage; }
            set
            {
                SourceStream?.Abort();
                _sourceImage = value;
            }
        }
        /// <summary>
        /// This is null for an image loaded from a file, because only a DeviceImage has a parent
        /// device with a stream. Callers check for null before they grab or snap.
        /// </summary>
        public Stream SourceStream { get { return (SourceImage as Stemmer.Cvb.Driver.DeviceImage)?.Parent.Stream; } }

        protected bool StopGrabFlag { get; private set; } = false;

        public async void StartGrabAsync()
        {
            // The loop keeps to the stream it started, which a new source aborts.
            Stream stream = SourceStream;
            stream.Start();

            while (stream.IsRunning)
            {
                if (StopGrabFlag)
                {
                    stream.Abort();
                    // The flag is cleared so that the next StartGrabAsync is not stopped at once.
                    // The continue re-tests IsRunning instead of waiting for a frame.
                    StopGrabFlag = false;
                    continue;
                }

                try
                {
                    // Each wait allows up to ten seconds for a frame. The event is raised only
                    // when the wait completes without throwing.
                    await stream.WaitForAsync(TimeSpan.FromSeconds(10));

                    ImageSnapped(this, new EventArgs());
                }
                catch (Exception)
                {

                }
            }
        }

        public void StopGrab()
        {
            StopGrabFlag = true;
        }
        public async void SnapAsync()
        {
            // A running grab is stopped first, and the stop is retried until the stream reports
            // that it is no longer running. Only then is one snapshot taken.
            while (SourceStream.IsRunning)
            {
                SourceStream.Stop();
                System.Threading.Thread.Sleep(0);
            }
            await SourceStream.GetSnapshotAsync();
            ImageSnapped(this, new EventArgs());
        }

        public event EventHandler ImageSnapped;
    }
}
