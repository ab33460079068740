namespace Ixnefen.Widget
{
	/// Widget Skin 정보를 정의한 class
	internal class UserSkin
	{
		public UserSkin(string skinPath)
		{
		}
	}
}
