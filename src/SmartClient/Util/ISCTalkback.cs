/*
 * COM dual interface reporting startup state, windowless exceptions and image requests.
 */
using System;
using System.Runtime.InteropServices;

namespace Talrotro.SmartClient.Util
{
	[ComVisible(true)]
	[InterfaceType(ComInterfaceType.InterfaceIsDual)]
	public interface ISCTalkback
	{
		[DispId(1)]
		void SCAppStartupInfo( UInt32 appStatus, UInt32 propertyPageStatus, UInt32 height, UInt32 width, String version );

		[DispId(2)]
		void SCWindowlessAppStartupInfo( UInt32 appStatus, String version );

		[DispId(3)]
		void SCWindowlessAppExceptionMessage( String exceptionMessage );

		[DispId(4)]
		void GetImageById(uint imageId, uint correlationId);

		/// <summary>
		/// The bulk form takes arrays of image ids and correlation ids instead of one of each.
		/// </summary>
		[DispId(5)]
		void GetImageByIdBulk(uint [] imageIds, uint [] correlationIds);
	}
}
