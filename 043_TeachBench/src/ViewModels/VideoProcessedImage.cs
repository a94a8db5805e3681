/*
 * Wraps a driver device as a processed image whose result is refreshed from live acquisition at a
 * throttled rate. Each instance enqueues itself into a static queue when its original image's
 * pixels change and AutoProcess is on. A single static timer, started when the first instance is
 * created, takes the newest entry on each tick and processes a copy of it on the thread pool. A
 * static reference count ties the timer to the number of undisposed instances.
 */
using Stemmer.Cvb;
using System;
using System.Collections.Concurrent;
using System.Threading;
using System.Threading.Tasks;
using TeachBench.Base;

namespace TeachBench.ViewModels
{
    public class VideoProcessedImage : ProcessedImage
    {
        private static ConcurrentQueue<VideoProcessedImage> _updatedImages = new ConcurrentQueue<VideoProcessedImage>();
        private static volatile bool _processingActive;
        private static Timer _throttler;


        static VideoProcessedImage()
        {
            // Created without a schedule, so the timer does not fire until UpdateMaxAcqFrameRate
            // sets one.
            _throttler = new Timer((_) =>
            {
                // A tick that arrives while a frame is still being processed returns at once,
                // keeping new processing from starting while one is running; queued entries wait
                // for a later tick.
                if (_processingActive)
                {
                    return;
                }
                VideoProcessedImage pi = null;
                // Process only latest frame; use others as processed
                for (int i = _updatedImages.Count; i > 0; --i)
                {
                    _updatedImages.TryDequeue(out pi);
                }
                if (pi != null)
                {
                    // Processing works on a copy, so frames acquired meanwhile into OriginalImage
                    // do not change the data being processed. The flag is set before Task.Run so
                    // the next tick already sees it.
                    Image image = pi.OriginalImage.Copy();
                    _processingActive = true;
                    Task.Run(() =>
                    {
                        try
                        {
                            pi.UpdateResultImage(image);
                        }
                        finally
                        {
                            _processingActive = false;
                        }
                    });
                }
            });
        }

        public VideoProcessedImage(Device device)
            : base(device.DeviceImage, device.ResourceLocator)
        {
            Device = device;
            // This throw happens before the reference count is incremented, so a failed
            // construction neither starts nor holds the timer.
            if (device.Stream == null)
            {
                throw new NotSupportedException(Localization.GetString("ImagePool_UnsuppertVideoInput") + "no stream");
            }
            Stream = device.Stream;
            OriginalImage.PixelContentChanged += (sender, e) =>
            {
                if (AutoProcess)
                {
                    _updatedImages.Enqueue(this);
                }
            };
            // Only the first live instance applies the configured frame rate, which is what starts
            // the timer.
            if (Interlocked.Increment(ref _refCount) == 1)
            {
                UpdateMaxAcqFrameRate(Properties.Settings.Default.ImageAcquisitionMaximumFrameRate);
            }
        }

        private static int _refCount;

        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                if (Device != null)
                {
                    Device.Dispose();
                }
                // The last disposed instance stops the timer and drops any queued entries.
                if (Interlocked.Decrement(ref _refCount) == 0)
                {
                    _throttler.Change(Timeout.Infinite, Timeout.Infinite);
                    VideoProcessedImage stale;
                    while (_updatedImages.TryDequeue(out stale))
                    {
                    }
                }
            }
            base.Dispose(disposing);
        }

        public Device Device { get; private set; }
        public Stemmer.Cvb.Driver.Stream Stream { get; private set; }

        /// <summary>
        /// Sets the tick interval to one frame period, so 25 frames per second gives 40 ms. With no
        /// live instances the call is ignored and the timer keeps its current state.
        /// </summary>
        public static void UpdateMaxAcqFrameRate(double frameRate)
        {
            if (_refCount > 0)
            {
                TimeSpan schedule = TimeSpan.FromSeconds(1 / frameRate);
                _throttler.Change(schedule, schedule);
            }
        }

        public override ImageType ImageType
        {
            // Indexed streams are reported as video, and any other stream as a driver image.
            get { return Stream is Stemmer.Cvb.Driver.IndexedStream ? ImageType.Video : ImageType.Driver; }
        }
    }
}
