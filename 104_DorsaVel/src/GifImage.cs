using System;
using System.Windows;
using System.Windows.Media;
using System.Windows.Media.Animation;
using System.Windows.Media.Imaging;

namespace DorsaVel.Controls
{
    /// <summary>
    /// An image that plays the frames of an animated GIF (any other image is shown as it is).
    /// With AutoStart the animation starts as soon as the source is set.
    /// </summary>
    public class GifImage : System.Windows.Controls.Image
    {
        public static readonly DependencyProperty GifSourceProperty = DependencyProperty.Register(nameof(GifSource), typeof(ImageSource), typeof(GifImage), new PropertyMetadata(null, (d, e) => ((GifImage)d).OnGifSourceChanged()));
        public static readonly DependencyProperty AutoStartProperty = DependencyProperty.Register(nameof(AutoStart), typeof(bool), typeof(GifImage), new PropertyMetadata(false));

        public ImageSource GifSource { get => (ImageSource)GetValue(GifSourceProperty); set => SetValue(GifSourceProperty, value); }
        public bool AutoStart { get => (bool)GetValue(AutoStartProperty); set => SetValue(AutoStartProperty, value); }

        ObjectAnimationUsingKeyFrames Animation;

        void OnGifSourceChanged()
        {
            BeginAnimation(SourceProperty, null);
            Animation = null;
            Source = GifSource;
            var uri = (GifSource as BitmapImage)?.UriSource;
            if (uri == null || !uri.OriginalString.EndsWith(".gif", StringComparison.OrdinalIgnoreCase))
                return;
            var frames = new GifBitmapDecoder(uri, BitmapCreateOptions.None, BitmapCacheOption.OnLoad).Frames;
            if (frames.Count < 2)
                return;
            Animation = new ObjectAnimationUsingKeyFrames { Duration = TimeSpan.FromMilliseconds(100 * frames.Count), RepeatBehavior = RepeatBehavior.Forever };
            for (int i = 0; i < frames.Count; i++)
                Animation.KeyFrames.Add(new DiscreteObjectKeyFrame(frames[i], KeyTime.FromTimeSpan(TimeSpan.FromMilliseconds(100 * i))));
            if (AutoStart)
                StartAnimation();
        }

        public void StartAnimation()
        {
            if (Animation != null) BeginAnimation(SourceProperty, Animation);
        }

        public void StopAnimation() => BeginAnimation(SourceProperty, null);
    }
}
