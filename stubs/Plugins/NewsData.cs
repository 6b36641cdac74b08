// Stand-in for the NC news service (NC.InfoPopup): it gives only the news it was handed in NewsData.list (a test fills it); there is none otherwise.
using System.Collections.Generic;

namespace NC.InfoPopup
{
	public class NewsData
	{
		// 配信されたお知らせ. 添字がお知らせのID.
		public static List<NewsData> list = new List<NewsData>();

		public string Title;
		public string Message;
		public string MoveUrl;
		public string ImageUrl;
	}
}
