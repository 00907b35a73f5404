using HtmlAgilityPack;
using JetBrains.Annotations;

namespace _talraNo.Data.Util
{
    [PublicAPI]
    public static class HtmlUtil
    {
        /// <summary>
        /// Line breaks come only from p and br elements. The result is trimmed, so a leading
        /// newline from a first paragraph is removed.
        /// </summary>
        public static string ConvertToPlainText(string html)
        {
            var doc = new HtmlDocument();
            doc.LoadHtml(html);
            var sw = new StringWriter();
            ConvertTo(doc.DocumentNode, sw);
            sw.Flush();
            return sw.ToString().Trim();
        }

        private static void ConvertTo(HtmlNode node, TextWriter outText)
        {
            switch (node.NodeType)
            {
                case HtmlNodeType.Comment:
                    // don't octputComment
                    break;

                case HtmlNodeType.Document:
                    ConvertContentTo(node, outText);
                    break;

                case HtmlNodeType.Text:
                {
                    // script and style must not be output
                    var parentName = node.ParentNode.Name;
                    // Text inside script or style elements is skipped.
                    if ((parentName == @"script") || (parentName == @"style"))
                    {
                        break;
                    }

                    // get text
                    var html = ((HtmlTextNode)node).Text;

                    // is it in fact a special closing node output as text?
                    if (HtmlNode.IsOverlappedClosingElement(html))
                    {
                        break;
                    }

                    // check the text is meaningful and not a bunch of empty whitespaces
                    if (html.Trim().Length <= 0)
                    {
                        break;
                    }

                    outText.Write(HtmlEntity.DeEntitize(html));
                    break;
                }

                case HtmlNodeType.Element:
                    switch (node.Name)
                    {
                        case "p":
                        case "br":
                            // The newline is written before the element's content, so a p element
                            // separates paragraphs from the text that precedes them.
                            outText.Write(Environment.NewLine);
                            break;
                    }

                    if (node.HasChildNodes)
                    {
                        ConvertContentTo(node, outText);

                        // Only anchors append their target, and only after their text has been
                        // written.
                        if (node is not { NodeType: HtmlNodeType.Element, Name: "a" })
                        {
                            break;
                        }

                        var hrefAttribute = node.Attributes.FirstOrDefault(a => a.Name == "href");

                        // The URL is not repeated when it is missing or when the link text already
                        // equals it, ignoring case.
                        if (string.IsNullOrEmpty(hrefAttribute?.Value)
                            || HtmlEntity.DeEntitize(node.InnerHtml).Equals(hrefAttribute.Value,
                                                                            StringComparison.OrdinalIgnoreCase))
                        {
                            break;
                        }

                        outText.Write($" {hrefAttribute.Value} ");
                    }

                    break;
            }
        }

        private static void ConvertContentTo(HtmlNode node, TextWriter outText)
        {
            foreach (var subnode in node.ChildNodes)
            {
                ConvertTo(subnode, outText);
            }
        }
    }
}
