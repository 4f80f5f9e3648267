/*
 * Declares managed views of the COM interfaces of an IMAP4 mail client component so that .NET code
 * can drive it through COM interop. The main interface covers connecting, logging in, mailbox
 * management, and message download, search, flagging, copying and deletion. The event interface
 * and two delegates describe the status and alert notifications, and the envelope and mailbox
 * interfaces expose result collections that foreach can walk. No type here has a managed
 * implementation; every call goes to the registered COM object.
 */
using System;
using System.Runtime.InteropServices;
using System.Collections;
namespace EASYMAILIMAP4Lib
{
	/// <summary>
	/// Because the interface is dual, early-bound calls use vtable slots in declaration order, so
	/// reordering or inserting members would send calls to the wrong native method. Late-bound
	/// callers use the DispId values instead. No member is marked PreserveSig, so a failing HRESULT
	/// is thrown as an exception and an int result is the native retval.
	/// </summary>
	[ComImport, Guid("c6947381-7101-11d3-813d-00c04f6b92d0"), InterfaceType(ComInterfaceType.InterfaceIsDual), TypeLibType(TypeLibTypeFlags.FDispatchable | TypeLibTypeFlags.FDual)]
	public interface IEMIMAP4
	{
		[DispId(1)]
		int Connect([MarshalAs(UnmanagedType.BStr), In] string strServer);

		[DispId(3)]
		int Login([MarshalAs(UnmanagedType.BStr), In] string strUser, [MarshalAs(UnmanagedType.BStr), In] string strPassword);

		[DispId(6)]
		int Logout();

		[DispId(7)]
		int Disconnect();

		[DispId(8)]
		int IsConnected();

		[DispId(9)]
		int SelectMailbox([MarshalAs(UnmanagedType.BStr), In] string strMailbox);

		[DispId(10)]
		int DownloadEnvelopes(int nFirst, int nLast, int bUID);

		[DispId(13)]
		int DownloadMailboxes(int nFlag);

		[DispId(14)]
		int DownloadMessage(int nMsg, int bUID);

		[DispId(15)]
		int CreateMailbox([MarshalAs(UnmanagedType.BStr), In] string strMailbox);

		[DispId(16)]
		int RenameMailbox([MarshalAs(UnmanagedType.BStr), In] string strMailbox, [MarshalAs(UnmanagedType.BStr), In] string strNewMailbox);

		[DispId(17)]
		int DeleteMailbox([MarshalAs(UnmanagedType.BStr), In] string strMailbox);

		[DispId(18)]
		int Noop();

		[DispId(19)]
		int Expunge();

		[DispId(20)]
		int SetMessageFlags(int nMsg, int nFlags, int nMethod, int bUID);

		[DispId(22)]
		[return: MarshalAs(UnmanagedType.BStr)]
		string GetLastErrorString();

		[DispId(25)]
		int Subscribe([MarshalAs(UnmanagedType.BStr), In] string strMailbox);

		[DispId(26)]
		int Unsubscribe([MarshalAs(UnmanagedType.BStr), In] string strMailbox);

		[DispId(27)]
		int Append([MarshalAs(UnmanagedType.BStr), In] string strMailbox, [In] int nFlags, [MarshalAs(UnmanagedType.BStr), In] string strDate, [MarshalAs(UnmanagedType.BStr), In] string strMessage);

		[DispId(28)]
		int CopyMessages([MarshalAs(UnmanagedType.BStr), In] string strMailbox, [In] int nFirst, [In] int nLast, [In] int bUID);

		[DispId(29)]
		int ExpungeAndClose();

		[DispId(36)]
		int DeleteMessages(int nFirst, int nLast, int bUID);

		[DispId(38)]
		void SetOnAlertCallback(int nPointer, int nUserDefined);

		[DispId(39)]
		void SetStatusCallback(int nPointer, int nUserDefined);

		[DispId(40)]
		int LoadMessage([MarshalAs(UnmanagedType.BStr)] string szFileName, int nFlag);

		[DispId(41)]
		[return: MarshalAs(UnmanagedType.BStr)]
		string Search([MarshalAs(UnmanagedType.BStr)] string strCharSet, [MarshalAs(UnmanagedType.BStr)] string strCriteria, int bUID);

		[DispId(42)]
		int DownloadBodyStructure(int nID, int bUID);

		[DispId(44)]
		int ExamineMailbox([MarshalAs(UnmanagedType.BStr), In] string strMailbox);

		[DispId(46)]
		int GetSocketHandle();

		[DispId(47)]
		int DownloadMessageHeaders(int nID, int bUID);

		[DispId(49)]
		[return: MarshalAs(UnmanagedType.BStr)]
		string DownloadMessagePart(int nID, int bUID, [MarshalAs(UnmanagedType.BStr)] string strPartID);

		[DispId(51)]
		int ProxyAuth([MarshalAs(UnmanagedType.BStr), In] string strUserName, [MarshalAs(UnmanagedType.BStr), In] string strUserPath);

		[DispId(52)]
		[return: MarshalAs(UnmanagedType.BStr)]
		string Sort([MarshalAs(UnmanagedType.BStr)] string strSortFields, [MarshalAs(UnmanagedType.BStr)] string strCharSet, [MarshalAs(UnmanagedType.BStr)] string strCriteria, int bUID);

		[DispId(53)]
		int _GetLastSystemErrorCode();

		[DispId(54)]
		int DownloadToFile(int nMsg, int bUID, [MarshalAs(UnmanagedType.BStr)] string strFilename, int nOptions);

		/// <summary>
		/// Each ref object is marshalled as a VARIANT in both directions, so the caller reads the
		/// component's values back from the same variables after the call.
		/// </summary>
		[DispId(56)]
		int GetFolderStatus([MarshalAs(UnmanagedType.BStr), In] string FolderName, [MarshalAs(UnmanagedType.Struct), In, Out] ref object Messages, [MarshalAs(UnmanagedType.Struct), In, Out] ref object Recent, [MarshalAs(UnmanagedType.Struct), In, Out] ref object UIDNext, [MarshalAs(UnmanagedType.Struct), In, Out] ref object UIDValidity, [MarshalAs(UnmanagedType.Struct), In, Out] ref object Unseen);

		[DispId(60)]
		int DownloadEnvelopesEx(int nBegin, int nEnd, int bUID, [MarshalAs(UnmanagedType.BStr)] string HeaderFields);
	}

	/// <summary>
	/// Matches the OnAlert event signature. ComVisible(false) keeps it out of what COM sees.
	/// </summary>
	[ComVisible(false)]
	public delegate void _IEMIMAP4Events_OnAlertEventHandler([MarshalAs(UnmanagedType.BStr), In] string strMessage);

	/// <summary>
	/// Matches the Status event signature, parameter for parameter.
	/// </summary>
	[ComVisible(false)]
	public delegate void _IEMIMAP4Events_StatusEventHandler([In] int nEvent, [In] int nValue1, [In] int nValue2);

	/// <summary>
	/// As a pure dispatch interface, the component calls these members by DispId through IDispatch,
	/// so the DispId values, not the declaration order, must match the events it raises.
	/// </summary>
	[ComImport, Guid("c6947384-7101-11d3-813d-00c04f6b92d0"), InterfaceType(ComInterfaceType.InterfaceIsIDispatch), TypeLibType(TypeLibTypeFlags.FDispatchable)]
	public interface _IEMIMAP4Events
	{
		/// <summary>
		/// PreserveSig means no HRESULT is turned into an exception on this call path.
		/// </summary>
		[DispId(1), PreserveSig]
		void Status([In] int nEvent, [In] int nValue1, [In] int nValue2);

		[DispId(2), PreserveSig]
		void OnAlert([MarshalAs(UnmanagedType.BStr), In] string strMessage);
	}

	/// <summary>
	/// Inheriting IEnumerable lets foreach walk the collection, and GetEnumerator below supplies
	/// the items.
	/// </summary>
	[ComImport, Guid("c6947385-7101-11d3-813d-00c04f6b92d0"), InterfaceType(ComInterfaceType.InterfaceIsDual), TypeLibType(TypeLibTypeFlags.FDispatchable | TypeLibTypeFlags.FDual)]
	public interface IEMIMAP4Envelopes : IEnumerable
	{
		[DispId(2)]
		void Delete(int I);

		[DispId(3)]
		void DeleteAll();

		/// <summary>
		/// DispId -4 is the standard new-enum id. The custom marshaler wraps the IEnumVARIANT the
		/// component returns as an IEnumerator, and the FRestricted flag hides the member from
		/// scripting. The new modifier makes this COM-backed method replace the inherited
		/// IEnumerable.GetEnumerator.
		/// </summary>
		[DispId(-4), TypeLibFunc(TypeLibFuncFlags.FRestricted)]
		[return: MarshalAs(UnmanagedType.CustomMarshaler, MarshalType = "System.Runtime.InteropServices.CustomMarshalers.EnumeratorToEnumVariantMarshaler, CustomMarshalers, Version=2.0.0.0, Culture=neutral, PublicKeyToken=b03f5f7f11d50a3a")]
		new IEnumerator GetEnumerator();
	}

	[ComImport, Guid("c6947387-7101-11d3-813d-00c04f6b92d0"), InterfaceType(ComInterfaceType.InterfaceIsDual), TypeLibType(TypeLibTypeFlags.FDispatchable | TypeLibTypeFlags.FDual)]
	public interface IEMIMAP4Mailboxes : IEnumerable
	{
		[DispId(2)]
		void Delete(int I);

		[DispId(3)]
		void DeleteAll();

		/// <summary>
		/// This uses the same arrangement as the envelope collection. The DispId and the marshaler
		/// must stay together, or the returned enumerator could not be handed to foreach as an
		/// IEnumerator.
		/// </summary>
		[DispId(-4), TypeLibFunc(TypeLibFuncFlags.FRestricted)]
		[return: MarshalAs(UnmanagedType.CustomMarshaler, MarshalType = "System.Runtime.InteropServices.CustomMarshalers.EnumeratorToEnumVariantMarshaler, CustomMarshalers, Version=2.0.0.0, Culture=neutral, PublicKeyToken=b03f5f7f11d50a3a")]
		new IEnumerator GetEnumerator();
	}
}
