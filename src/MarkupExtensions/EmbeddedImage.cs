/*
 * A XAML markup extension that turns a ResourceId, which can be given as content, into an
 * ImageSource loaded from embedded resources.
 */
using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
namespace SelnoTra.MarkupExtensions
{
    [ContentProperty(nameof(ResourceId))]
    public class EmbeddedImage : IMarkupExtension
    {
        public string ResourceId { get; set; }

        public object ProvideValue(IServiceProvider serviceProvider)
        {
            // A blank or whitespace id returns null, so no image is shown and no resource lookup
            // is made.
            if (string.IsNullOrWhiteSpace(ResourceId))
                return null;

            return ImageSource.FromResource(ResourceId, typeof(EmbeddedImage));
        }
    }
}
