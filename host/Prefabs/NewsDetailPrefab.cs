using UnityEngine;

namespace Host
{
	// The news detail dialog that the server's news name (detail_dialog "Dialogs/NewsDetail"): title, message and the action button.
	public static partial class Boot
	{
		static void BuildNewsDetail()
		{
			NewsDetailDialog detail = Dialog<NewsDetailDialog>("NewsDetail");
			detail.title = Build.Label(detail.gameObject, "title");
			detail.message = Build.Label(detail.gameObject, "message");
			detail.actionBtn = Build.Button(detail.gameObject, "BtnAction", detail, "PerformAction").gameObject;
			detail.actionLabel = Build.Label(detail.actionBtn, "Label");
			CloseButton(detail);
		}
	}
}
