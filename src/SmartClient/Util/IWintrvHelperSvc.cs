/*
 * COM dual helper that returns two proxy ports as uint and takes image requests.
 */
using System.Runtime.InteropServices;

namespace Talrotro.SmartClient.Util
{
    [ComVisible(true)]
    [InterfaceType(ComInterfaceType.InterfaceIsDual)]
    public interface IWintrvHelperSvc
    {
        [DispId(1)]
        uint GetHttpProxyPort();

        /// <summary>
        /// Same parameters as ISCTalkback's image methods, under dispatch ids 2 and 3.
        /// </summary>
        [DispId(2)]
        void GetImageById(uint imageId, uint correlationId);

        [DispId(3)]
        void GetImageByIdBulk(uint[] imageIds, uint[] correlationIds);

        [DispId(4)]
        uint GetHFNProxyPort();
    }
}
