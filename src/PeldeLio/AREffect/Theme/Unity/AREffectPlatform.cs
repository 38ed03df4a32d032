using UnityEngine;
using PeldeLio.AREffect.Theme.Unity;

namespace PeldeLio.AREffect.Theme.Unity
{
	/// <summary>Platform interface of <see cref="AREffectClient"/></summary>
	/// <remarks>It implements to call platform specific implementation.
	/// The class which use this interface use only this interface and does not know
	/// what platform it is actually.</remarks>
	internal interface AREffectPlatform
	{
		/// <summary>Set the <see cref="AREffectClient"/> instance to member</summary>
		/// <remarks>This method is called once when <see cref="AREffectClient"/>
		/// instance is created</remarks>
		/// <param name="client"><see cref="AREffectClient"/> instance</param>
		void
		SetClient( AREffectClient client );

		/// <summary>Set the listner object for the platform</summary>
		/// <remarks>This method is called once when <see cref="AREffectClient"/>
		/// instance is created</remarks>
		/// <param name="listner"><see cref="AREffectPlatformListner"/> instance</param>
		void
		SetListner( AREffectPlatformListner listner );

		/// <summary>Set the term of use string</summary>
		/// <remarks>This method is called once when <see cref="AREffectClient"/>
		/// instance is created</remarks>
		/// <param name="termsOfUse">Term of use string</param>
		void
		SetTermsOfUse( string termsOfUse );

		/// <summary>Set the EULA string</summary>
		/// <remarks>This method is called once when <see cref="AREffectClient"/>
		/// instance is created</remarks>
		/// <param name="eula">EULA string</param>
		void
		SetEula( string eula );

		/////
		// Following method are callbacks from <see cref="AREffectClient"/> MonoBehaviour methods
		/////

		/// <summary>Callback for Awake()</summary>
		/// <remarks>This method is called when <see cref="AREffectClient.Awake()"/> is called</remarks>
		void
		OnCreate();

		/// <summary>Callback for OnDisable()</summary>
		/// <remarks>This method is called when <see cref="AREffectClient.OnDisable()"/> is called</remarks>
		void
		OnDisable();

		/// <summary>Callback for OnDestroy()</summary>
		/// <remarks>This method is called when <see cref="AREffectClient.OnDestroy()"/> is called</remarks>
		void
		OnDestroy();

		/// <summary>Callback for OnSurfaceCreated()</summary>
		/// <remarks>This method is called when <see cref="AREffectClient.OnSurfaceCreated()"/> is called</remarks>
		void
		OnSurfaceCreated();
		/// <summary>Callback for OnSurfaceChanged()</summary>
		/// <remarks>This method is called when <see cref="AREffectClient.OnSurfaceChanged()"/> is called</remarks>
		void
		OnSurfaceChanged( int width, int height );
		/// <summary>Callback for OnDestroySurface()</summary>
		/// <remarks>This method is called when <see cref="AREffectClient.OnDestroySurface()"/> is called</remarks>
		void
		OnDestroySurface();

		/// <summary>Callback for OnPreRender()</summary>
		/// <remarks>This method is called when <see cref="AREffectClient.OnPreRender()"/> is called</remarks>
		void
		OnPreUpdate();

		/// <summary>Callback for Update()</summary>
		/// <remarks>This method is called when <see cref="AREffectClient.Update()"/> is called</remarks>
		void
		OnUpdate();

		/// <summary>Callback for OnPostRender()</summary>
		/// <remarks>This method is called when <see cref="AREffectClient.OnPostRender()"/> is called</remarks>
		void
		OnSync();

		/// <summary>Callback for OnPreRender()</summary>
		/// <remarks>This method is called when <see cref="AREffectClient.OnPreRender()"/> is called</remarks>
		void
		OnStartDraw();
		/// <summary>Callback for OnPostRender()</summary>
		/// <remarks>This method is called when <see cref="AREffectClient.OnPostRender()"/> is called</remarks>
		void
		OnEndDraw();

		/// <summary>Method to get AR Engine status</summary>
		/// <remarks>This method is called in <see cref="AREffectClient.Update()"/>
		/// to check current AR Engine status</remarks>
		/// <param name="ptr"><see cref="AREffectPlatformStatus"/> structure pointer.
		/// It is used for getting AR detect status and music playing offset.</param>
		void
		GetStatus( System.IntPtr ptr );

		/// <summary>Method to check whether standard UI of platform is enabled</summary>
		/// <remarks>This method is called in <see cref="AREffectClient.Update()"/>
		/// to check current AR Engine status. If it becomes not enabled, it runs AR theme.</remarks>
		/// <returns>True if enabled, false otherwise</returns>
		bool
		IsStandardUIEnabled();

		/// <summary>Set whether standard UI of platform is enabled</summary>
		/// <remarks>This method is called in <see cref="AREffectClient.Update()"/>
		/// to check current AR Engine status. If it becomes not enabled, it runs AR theme.</remarks>
		/// <param name="value">Set enable/disable of standard UI</param>
		void
		SetStandardUIEnabled( bool value );

		/// <summary>Set hashtag string</summary>
		/// <remarks>This method sets hash tag string to displayed in feed card</remarks>
		/// <param name="hashTag">Set hash tag string</param>
		void
		SetHashTag( string hashTag );

		/// <summary>
		/// Handles incoming platform events.
		/// </summary>
		void
		HandleEvent();
	}

	internal interface AREffectPlatformListner
	{
		void OnInit();
		void OnCaptureStart(int width, int height);
		void OnCaptureFrame();
		void OnCaptureEnd();
		int OnVideoStart();
		void OnVideoEnd();

		void OnEvent(AREffectClient.AREffectEvent.Type type);
	}
} // namespace PeldeLio.AREffect.Theme.Unity
