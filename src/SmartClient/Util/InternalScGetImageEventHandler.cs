/*
 * Image result callback with the same four-parameter shape as ProcessImageById.
 */
namespace Talrotro.SmartClient.Util
{
    public delegate void InternalScGetImageEventHandler(uint imageId, uint correlationId, string imagePath, string errorMessage);
}
