using System.Text;
using System.Data.SqlClient;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;

namespace VelvoMex
{
	/// <summary>
	/// 페이징 처리용 Class
	/// </summary>
	public class Pagging
	{
		private int EndPage;					// 끝 페이지.
		private int StartPage;				// 시작 페이지.
		private int PageCount;				// 총 페이지 수
		public int CurPage;					// 현재 페이지

		public int ListSetSize;				// List의 줄 수
		public int PaggingSetSize;			// 라인 페이징의 갯수
		public int RowCount;				// row의 총 갯수
		public string MoveURL;				// 이동할 주소(default : List.aspx?Page={0})
		public string NumberGuBun;			// 번호 사이의 구분자(default : " <font color='#adadad' style='font-size:9pt;'>|</font> " )
		public string GoPrevSetSizeString;	// PaggingSetSize만큼 이전으로 이동(default : <font style='font-size:9pt;'>◀</font>)
		public string GoNextSetSizeString;	// PaggingSetSize만큼 다음으로 이동(default : <font style='font-size:9pt;'>▶</font>)
		public string PageNumFontStyle;		// 페이지번호의 폰트 스타일(default : font-family:Tahoma,Verdana,Arial;font-size:8pt;)
		public string PageNumFontSelectColor;	// 페이지번호에 선택된 폰트 색상(default : #FF0000)
		public string PageNumFonrDefaultColor;	// 페이지번호에 선택되지 않은 폰트 색상(default : #000000)
		public bool ViewFirst;				// 첫페이지 보여주기 옵션(default : true)
		public bool ViewLast;				// 마지막페이지 보여주기 옵션(default : true)
		
		/// <summary>
		/// default 생성자
		/// </summary>
		public Pagging()
		{
			ListSetSize = 20;
			PaggingSetSize = 10;
			MoveURL= "List.aspx?Page={0}";
			GoPrevSetSizeString="<font style='font-size:9pt;'>◀</font>";
			GoNextSetSizeString="<font style='font-size:9pt;'>▶</font>";
			NumberGuBun=" <font color='#adadad' style='font-size:9pt;'>|</font> ";
			CurPage=1;
			RowCount=-1;
			PageNumFontStyle="font-family:Tahoma,Verdana,Arial;font-size:8pt;";
			PageNumFontSelectColor="#FF0000";
			PageNumFonrDefaultColor="#000000";
			ViewFirst=true;
			ViewLast=true;
		}

		/// <summary>
		/// 페이지번호 텍스트(html)을 반환 <br></br>
		/// [사용예]<br></br>
		/// Pagging pg = new pagging(); <br></br>
		/// pg.PaggingSetSize = 10; <br></br>
		/// pg.ListSetSize = 10; <br></br>
		/// pg.RowCount = 400; <br></br>	
		/// pg.GetNavigator();
		/// </summary>
		public string GetNavigator()  
		{
			StringBuilder Navi_string = new StringBuilder(4000);

			if(RowCount==-1)
				return "<font style='font-size:8pt;'>Class 의 RowCount를 지정하세요[<font color='red'>필수항목</font>]</font>";
			else{

				StartPage = ((CurPage-1) / PaggingSetSize) * PaggingSetSize + 1;    // 페이징 시작 페이지 
				PageCount = ((RowCount - 1) / ListSetSize) + 1; 
				if (PageCount > (StartPage+PaggingSetSize-1))
					EndPage = StartPage+PaggingSetSize-1; 
				else
					EndPage = PageCount;

				if (StartPage > PaggingSetSize)
				{
					Navi_string.Append("<a href=" + string.Format(MoveURL, StartPage - PaggingSetSize) + ">" + GoPrevSetSizeString + "</a>");
					if(this.ViewFirst)
						Navi_string.Append(NumberGuBun+"<a href="+ string.Format(MoveURL,"1") + "><font style='"+PageNumFontStyle+"'>1...</font></a>");
						
				}
				
				if(RowCount!=0)Navi_string.Append(NumberGuBun);

				for (int pPageSet =StartPage; pPageSet<=EndPage;pPageSet++)
				{
					if (pPageSet == CurPage)
					{
						Navi_string.Append("<font color='"+this.PageNumFontSelectColor+"' style='"+PageNumFontStyle+"'>" + pPageSet + "</font>"); 
					}
					else 
					{
						Navi_string.Append("<a href="+string.Format(MoveURL,pPageSet.ToString())+"><font color='"+this.PageNumFonrDefaultColor+"' style='"+PageNumFontStyle+"'>"+pPageSet+"</font></a>"); 	
					}

					Navi_string.Append(NumberGuBun);  // Number 구분자처리
				}//--end for--//
				
				if(PageCount>EndPage)
				{
					if(this.ViewLast)
						Navi_string.Append("<a href="+string.Format(MoveURL,PageCount.ToString())+"><font style='"+PageNumFontStyle+"'>..."+PageCount+"</font></a>"+NumberGuBun);
					Navi_string.Append("<a href="+string.Format(MoveURL,(StartPage + PaggingSetSize).ToString())+">"+GoNextSetSizeString+"</a>");
				}

			return Navi_string.ToString();
			}
		}
	}
}
