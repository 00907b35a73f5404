using System;
using System.CodeDom.Compiler;
using System.Reactive.Linq;
using System.Text.RegularExpressions;
using Microsoft.UI.Xaml.Controls;
using Microsoft.UI.Xaml.Documents;
using Microsoft.Xaml.Interactivity;
using ReactiveUI;

namespace _talraNo.Behaviors
{
    internal sealed partial class ParseLinksBehavior : CommunityToolkit.WinUI.Behaviors.BehaviorBase<TextBlock>
    {
        /// <summary>
        /// The capture group makes Split keep each matched link as its own element, so links and
        /// the text between them alternate in the result.
        /// </summary>
        [GeneratedRegex(@"(https?://[^\s]+)")]
        private static partial Regex GetHyperlinkPattern();

        private static readonly UriCreationOptions uriCreationOptions = new()
        {
            DangerousDisablePathAndQueryCanonicalization = false,
        };

        private IDisposable? subscription;

        protected override void OnAssociatedObjectLoaded()
        {
            // Guards against re-entry when rebuilding Inlines changes Text and the observable
            // fires again while the parse is still running.
            var textChanging = false;

            this.subscription = this.AssociatedObject
                .WhenAnyValue(x => x.Text)
                .DistinctUntilChanged()
                .Subscribe(newText =>
                {
                    if (textChanging)
                    {
                        return;
                    }

                    try
                    {
                        textChanging = true;
                        // The finally block resets the flag even if parsing throws, so later text
                        // changes are still handled.
                        ParseLinks(this.AssociatedObject, newText);
                    }
                    finally
                    {
                        textChanging = false;
                    }
                });
        }

        protected override void OnAssociatedObjectUnloaded()
        {
            // Ends the Text subscription so an unloaded TextBlock is no longer rewritten.
            this.subscription?.Dispose();
        }

        private static void ParseLinks(TextBlock textBlock, string text)
        {
            // Null or empty text leaves the existing Inlines untouched.
            if (string.IsNullOrEmpty(text))
            {
                return;
            }

            var parts = GetHyperlinkPattern().Split(text);

            // A single part means the pattern did not split the text; Inlines are replaced only
            // when the whole text is one valid link, otherwise the plain Text is left as it is.
            if (parts.Length == 1)
            {
                var part = parts[0];

                if (GetHyperlinkPattern().IsMatch(part) && Uri.TryCreate(part, uriCreationOptions, out _))
                {
                    textBlock.Inlines.Clear();

                    var hyperlink = new Hyperlink
                    {
                        NavigateUri = new Uri(part)
                    };

                    hyperlink.Inlines.Add(new Run { Text = part });
                    textBlock.Inlines.Add(hyperlink);
                }

                return;
            }

            // Several parts always rebuild the Inlines, with each valid link as a Hyperlink and
            // everything else as a Run.
            textBlock.Inlines.Clear();
            foreach (var part in parts)
            {
                if (GetHyperlinkPattern().IsMatch(part) && Uri.TryCreate(part, uriCreationOptions, out _))
                {
                    var hyperlink = new Hyperlink
                    {
                        NavigateUri = new Uri(part)
                    };

                    hyperlink.Inlines.Add(new Run { Text = part });
                    textBlock.Inlines.Add(hyperlink);
                }
                else
                {
                    textBlock.Inlines.Add(new Run { Text = part });
                }
            }
        }
    }
}
