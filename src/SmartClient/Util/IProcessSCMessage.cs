/*
 * COM dual callback that receives messages as separate header and data byte arrays, and image
 * results with BSTR path and error strings.
 */
using System;
using System.Runtime.InteropServices;

namespace Talrotro.SmartClient.Util
{
	[ComVisible(true)]
	[InterfaceType(ComInterfaceType.InterfaceIsDual)]
	public interface IProcessSCMessage
	{
		[DispId(1)]
		void ProcessSCMessage(Byte[] header, Byte[] data);

		[DispId(2)]
		void ProcessImageById(uint imageId, uint cookie,
            [MarshalAs(UnmanagedType.BStr)] String imagePath,
            [MarshalAs(UnmanagedType.BStr)] String errorMessage);
	}
}
