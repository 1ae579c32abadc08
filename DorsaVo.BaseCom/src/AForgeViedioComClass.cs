/*
 * Opens a DirectShow camera in an AForge VideoSourcePlayer, preferring a 640x480 mode, and takes
 * frames from it. Both OpenVideo overloads lead to the one that stops the earlier player, starts
 * the new one and keeps it in _CurentVideoPlayer. GetPicture and ClosVideo then act on that kept
 * player, so OpenVideo must run first.
 */
using AForge.Controls;
using AForge.Video;
using AForge.Video.DirectShow;
using System;
using System.Drawing;
using System.Threading;
using System.Windows.Forms;

namespace DorsaVo.BaseCom
{
    public class AForgeViedioComClass
    {
        public bool OpenVideo(VideoSourcePlayer _player, IVideoSource source)
        {
            ClosVideo();
            // Any failure here is swallowed, such as a source that is not a VideoCaptureDevice or
            // a device with no readable resolution. _FrameSize then keeps its earlier value, and
            // the player is still started.
            try
            {
                VideoCaptureDevice v = (VideoCaptureDevice)source;
                foreach (VideoCapabilities capbility in v.VideoCapabilities)
                {
                    Size size = capbility.FrameSize;
                    if (size.Width == 640 && size.Height == 480)
                    {
                        v.VideoResolution = capbility;
                        break;
                    }
                }
                _FrameSize = v.VideoResolution.FrameSize;
            }
            catch { }
            _player.VideoSource = source;
            _player.Start();
            // Kept even when startup fails, so later GetPicture and ClosVideo calls target this
            // player.
            _CurentVideoPlayer = _player;
            // Gives the player 100 ms to start before IsRunning is checked; a slower device
            // reports false here.
            Thread.Sleep(100);
            if (_CurentVideoPlayer.IsRunning)
                return true;
            return false;
        }
        public Size _FrameSize = new Size(0, 0);

        public bool OpenVideo(VideoSourcePlayer _player)
        {
            FilterInfoCollection videoDevices = new FilterInfoCollection(FilterCategory.VideoInputDevice);
            for (int i = 0; i < videoDevices.Count; i++)
            {
                // Devices with blank names are skipped, and the first device that is running after
                // its 100 ms check wins.
                if (videoDevices[i].Name.Trim() == "")
                    continue;
                VideoCaptureDevice source = new VideoCaptureDevice(videoDevices[i].MonikerString);
                if (OpenVideo(_player, source))
                {
                    return true;
                }
            }

            return false;
        }

        public FilterInfoCollection GetDeviceCollection()
        {
            FilterInfoCollection videoDevices = new FilterInfoCollection(FilterCategory.VideoInputDevice);
            for (int i = 0; i < videoDevices.Count; i++)
            {
                if (videoDevices[i].Name.Trim() == "")
                {
                    videoDevices.RemoveAt(i);
                    // Steps back so the entry that shifted into index i is checked too; for names
                    // A, blank, blank, B, both blanks are removed.
                    i--;
                }
            }
            return videoDevices;
        }

        VideoSourcePlayer _CurentVideoPlayer;
        public Bitmap GetPicture()
        {
            if (_CurentVideoPlayer == null)
                return null;
            if ((object)_CurentVideoPlayer.VideoSource == null)
                return null;
            Bitmap img=null;
            // Invoke runs on the control's UI thread and blocks until done, so img is set before
            // returning; it stays null when the player is not running.
            _CurentVideoPlayer.Invoke(new Action(() =>
            {
                if (_CurentVideoPlayer.IsRunning)
                {
                    img = _CurentVideoPlayer.GetCurrentVideoFrame();
                }
            }));
            return img;
        }

        public void ClosVideo()
        {
            if (_CurentVideoPlayer != null && _CurentVideoPlayer.VideoSource != null && _CurentVideoPlayer.IsRunning)
            {
                _CurentVideoPlayer.SignalToStop();
                _CurentVideoPlayer.WaitForStop();
            }
        }

    }
}
