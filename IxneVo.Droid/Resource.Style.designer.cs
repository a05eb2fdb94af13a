#pragma warning disable 1591

namespace IxneVo.Droid
{
	/// <summary>
	/// Auto generated resource class
	/// </summary>
	public partial class Resource
	{
		/// <summary>
		/// The Style resource class.
		/// </summary>
		public partial class Style
		{
			static Style()
			{
				Android.Runtime.ResourceIdManager.UpdateIdValues();
			}
			private Style()
			{
			}
		}
	}
}
#pragma warning restore 1591
