/*
 * Plain data for a feed post, passed to a network's MakePost.
 */
namespace Social
{
	public class SNPostData
	{
		public string userID;
		public string caption;
		public string description;
		public string link;
		public string linkCaption;
		public string picture;
	}
}
