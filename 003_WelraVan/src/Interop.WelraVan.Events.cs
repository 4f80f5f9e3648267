namespace WelraVan
{
	using System.Runtime.InteropServices;


	// Summary:
	//Provides the add and remove methods of the __xnDialogs events. ComEventInterface names the
	//provider that the runtime creates, with the component as its source, when a handler is added.
	[ComVisible(false)]
	[ComEventInterface(typeof(__xnDialogs), typeof(__xnDialogs_EventProvider))]
	public interface __xnDialogs_Event
	{
		void add_WMCommand(__xnDialogs_WMCommandEventHandler handler);
		void remove_WMCommand(__xnDialogs_WMCommandEventHandler handler);
		void add_InitDialog(__xnDialogs_InitDialogEventHandler handler);
		void remove_InitDialog(__xnDialogs_InitDialogEventHandler handler);
		void add_FileChange(__xnDialogs_FileChangeEventHandler handler);
		void remove_FileChange(__xnDialogs_FileChangeEventHandler handler);
		void add_FolderChange(__xnDialogs_FolderChangeEventHandler handler);
		void remove_FolderChange(__xnDialogs_FolderChangeEventHandler handler);
		void add_DialogOK(__xnDialogs_DialogOKEventHandler handler);
		void remove_DialogOK(__xnDialogs_DialogOKEventHandler handler);
		void add_TypeChange(__xnDialogs_TypeChangeEventHandler handler);
		void remove_TypeChange(__xnDialogs_TypeChangeEventHandler handler);
		void add_DialogClose(__xnDialogs_DialogCloseEventHandler handler);
		void remove_DialogClose(__xnDialogs_DialogCloseEventHandler handler);
	}

	// Summary:
	//Provides the add and remove methods of the __xnTimer event.
	[ComVisible(false)]
	[ComEventInterface(typeof(__xnTimer), typeof(__xnTimer_EventProvider))]
	public interface __xnTimer_Event
	{
		void add_OnTimer(__xnTimer_OnTimerEventHandler handler);
		void remove_OnTimer(__xnTimer_OnTimerEventHandler handler);
	}

	sealed internal partial class __xnDialogs_EventProvider
	{
		/// <summary>
		/// A plain method, called by Dispose: a destructor could not be called. Unadvises every
		/// sink still in the list, releases the connection point and clears both fields, as the
		/// last remove does.
		/// </summary>
		private void Finalize()
		{
			lock (this)
			{
				if (m_ConnectionPoint != null)
				{
					foreach (__xnDialogs_SinkHelper sinkHelper in m_aEventSinkHelpers)
					{
						m_ConnectionPoint.Unadvise(sinkHelper.m_dwCookie);
					}
					System.Runtime.InteropServices.Marshal.ReleaseComObject(m_ConnectionPoint);
					m_ConnectionPoint = null;
					m_aEventSinkHelpers = null;
				}
			}
		}
	}

	sealed internal partial class __xnTimer_EventProvider
	{
		private void Finalize()
		{
			lock (this)
			{
				if (m_ConnectionPoint != null)
				{
					foreach (__xnTimer_SinkHelper sinkHelper in m_aEventSinkHelpers)
					{
						m_ConnectionPoint.Unadvise(sinkHelper.m_dwCookie);
					}
					System.Runtime.InteropServices.Marshal.ReleaseComObject(m_ConnectionPoint);
					m_ConnectionPoint = null;
					m_aEventSinkHelpers = null;
				}
			}
		}
	}
}
