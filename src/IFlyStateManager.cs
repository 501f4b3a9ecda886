using System.Web.UI;

namespace JalveVex.WebControls {

	/// <summary>
	/// View state that can be marked dirty as a whole, so that the next save writes all of it.
	/// </summary>
	public interface IFlyStateManager : IStateManager {
		void SetDirty();
	}
}
