/*
 * Pairs a click log page id with its source; the constructor only copies both arguments into
 * public fields.
 */
namespace Fentaza.Dreamscapes
{
    public class ClickLogData
    {
        public AnalyticsConst.ClickLogPageId pageId;
        public AnalyticsConst.ClickLogSource source;

        public ClickLogData(AnalyticsConst.ClickLogPageId pageId, AnalyticsConst.ClickLogSource source)
        {
            this.pageId = pageId;
            this.source = source;
        }
    }
}
