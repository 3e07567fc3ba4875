/*
 * Unity component keeping serialized web view options (hide, bounce, control type, spinner,
 * auto-show, page scaling, frame and background colour) and handing itself to NativeDevice:
 * LoadRequest passes itself and a URL to LoadWebPage.
 */
using VoxelBusters.NativePlugins.Internal;
using UnityEngine;

namespace VoxelBusters.NativePlugins
{
	public class WebView : MonoBehaviour 
	{
		#region Properties

		[SerializeField]
		private	bool					m_canHide;
		
		[SerializeField]
		private	bool					m_canBounce;
		
		/// <summary>
		/// Stored as an enum, so reordering or renumbering eWebviewControlType members changes what saved
		/// components load.
		/// </summary>
		[SerializeField]
		private	eWebviewControlType		m_controlType;
		
		[SerializeField]
		private	bool					m_showSpinnerOnLoad;
		
		[SerializeField]
		private	bool					m_autoShowOnLoadFinish;
		
		[SerializeField]
		private	bool					m_scalesPageToFit;
		
		[SerializeField]
		private	Rect					m_frame;
		
		[SerializeField]
		private	Color					m_backgroundColor;

		#endregion

		#region Methods

		public void LoadRequest (string _URL)
		{
			NativeDevice.LoadWebPage(this, _URL);
		}

		/// <summary>
		/// Unity calls OnDestroy when this component or its GameObject is destroyed, so
		/// CloseWebPage receives the same instance LoadRequest gave LoadWebPage.
		/// </summary>
		private void OnDestroy ()
		{
			NativeDevice.CloseWebPage(this);
		}
		#endregion
	}
}
