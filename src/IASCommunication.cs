/*
 * Declares a COM-visible contract through which managed code calls a component using raw pointers,
 * with an int status from every method. Text and records cross as byte pointers into buffers the
 * caller owns, and the fixed-layout structs in this namespace give several of those buffers their
 * shape. Packages are passed as a pointer paired with an int size, and capture calls hand packages
 * back through IntPtr* outputs. To explain a status after any call, call GALTEMEXGetLastMessage
 * next.
 */
using System;
using System.Runtime.InteropServices;

namespace ZentaRel
{
	/// <summary>
	/// The Guid fixes the interface identity that COM clients bind to, so changing it or reordering
	/// members breaks clients built against the current layout.
	/// </summary>
	[ComVisible(true)]
	[Guid("51C492ED-6BDE-4f9f-9751-987CD9E62EB4")]
	public interface IASCommunication
	{
		/// <summary>
		/// Each call returns an int status code. The text for the latest code is read through
		/// GALTEMEXGetLastMessage.
		/// </summary>
		int GALTEMEXCreateInterface();

		int GALTEMEXDestroyInterface();

		/// <summary>
		/// The user ID is a bare byte pointer with no length, so the buffer must already hold the
		/// complete value the component expects.
		/// </summary>
		unsafe int GALTEMEXUserSignOn(byte* i_pb_UserID, bool i_b_AllowUserIDEdit, bool i_b_OnlineSignOn);

		int GALTEMEXSignOffCurrentUser();

		unsafe int GALTEMEXRequestResult(bool i_b_ShowProgress, byte* i_pb_Identifier, int i_i_ASHostReference);

		/// <summary>
		/// The code arrives through the ref int and the text is written into o_pb_LastMessage,
		/// which has no size argument, so the caller must supply a buffer large enough for any
		/// message.
		/// </summary>
		unsafe int GALTEMEXGetLastMessage(ref int o_ri_LastReturnCode, byte* o_pb_LastMessage);

		int GALTEMEXGetVersion();

		int GALTEMEXSetDemoModeOn();

		int GALTEMEXSetDemoModeOff();

		/// <summary>
		/// The argument is a pointer to the IntPtr variable itself, not the package address, so
		/// pass &amp;ptr for the variable filled by a capture call.
		/// </summary>
		unsafe int GALTEMEXDestroyAllocatedMemory(IntPtr* i_pIntPtr_MemoryAddressOfBuffer);

		unsafe int GALTEMEXLoadUserProfilePackage(byte* i_pB_UserProfilePackage, int i_i_UserProfilePackageSize);

		/// <summary>
		/// The output buffer has no length argument, so its size rests entirely on the caller's
		/// allocation.
		/// </summary>
		unsafe int GALTEMEXRetrieveUserProfilePackageStaticData(
			byte* i_pB_UserProfilePackage,
			int i_i_UserProfilePackageSize,
			byte* o_pB_ASUserProfilePackageStaticData);

		unsafe int GALTEMEXDisplayOfflineFingerData(byte* i_pB_UserProfilePackage, int i_i_UserProfilePackageSize);

		/// <summary>
		/// This is the same as GALTEMEXUpdateAndTransmitOfflineDataPackagePS with a leading
		/// sub-user buffer. The parameter order must stay aligned between the two.
		/// </summary>
		unsafe int GALTEMEXUpdateAndTransmitExtOfflineDataPackagePS(
			byte* i_AS_SubUser,
			uint i_ui_UploadRequestReference,
			uint i_ui_IntegratorKey,
			uint i_ui_PublicKey,
			byte* i_pB_DataPackage,
			int i_i_ASOfflineDataPackageSize,
			short i_s_IdentifierType,
			short i_s_Gender,
			short i_s_PopulationGroup,
			short i_s_SearchType,
			byte* i_pB_ASStaticInfo,
			bool i_b_PreviousConvictions,
			uint i_ui_PremiumService,
			uint i_ui_VerificationSearch = 0);

		/// <summary>
		/// C# callers that omit the final argument pass 0 for i_ui_VerificationSearch, and the same
		/// default sits on the Ext variant above.
		/// </summary>
		unsafe int GALTEMEXUpdateAndTransmitOfflineDataPackagePS(
			uint i_ui_UploadRequestReference,
			uint i_ui_IntegratorKey,
			uint i_ui_PublicKey,
			byte* i_pB_DataPackage,
			int i_i_ASOfflineDataPackageSize,
			short i_s_IdentifierType,
			short i_s_Gender,
			short i_s_PopulationGroup,
			short i_s_SearchType,
			byte* i_pB_ASStaticInfo,
			bool i_b_PreviousConvictions,
			uint i_ui_PremiumService,
			uint i_ui_VerificationSearch = 0);

		unsafe int GALTEMEXValidateOfflineDataPackage(byte* i_pB_UserProfilePackage, int i_i_UserProfilePackageSize);

		unsafe int GALTEMEXTransmitOfflineDataPackage(
			uint i_ui_UploadRequestReference,
			uint i_ui_IntegratorKey,
			byte* i_pB_UserProfilePackage,
			int i_i_UserProfilePackageSize);

		int GALTEMEXSetTransPackageSize(short i_s_PackageSize);

		/// <summary>
		/// Each short* output must point at caller storage, for example the address of a local
		/// short, and o_pb_ASStaticOfflineInfo is sized by the caller with no length given.
		/// </summary>
		unsafe int GALTEMEXRetrieveOfflineStaticData(
			byte* i_pb_DataPackage,
			int i_i_ASOfflineDataPackageSize,
			short* o_ps_IdentifierType,
			short* o_ps_Gender,
			short* o_ps_PopulationGroup,
			short* o_ps_SearchType,
			byte* o_pb_ASStaticOfflineInfo);

		int GALTEMEXSetFingerCaptureDevice(short i_s_DeviceType);

		int GALTEMEXCalibrateIdentixScanner();

		unsafe int GALTEMEXDisplayOfflineFingerDataEx(
			byte* i_pb_DataPackage,
			int i_i_ASOfflineDataPackageSize,
			short i_s_DisplayPass,
			short i_s_DisplayFail,
			short i_s_DisplayCancel);

		unsafe int GALTEMEXRetrieveUserProfilePackageStaticDataEx(
			byte* i_pb_UserProfilePackage,
			int i_i_UserProfilePackageSize,
			byte* o_pb_ASUserProfilePackageStaticData);

		int GALTEMEXUserInterfaceSwitch(bool i_b_BackgroundPopupMessagesOn);

		/// <summary>
		/// On return, o_ppuc_DataPackage points to a package the caller did not allocate. Pass its
		/// address to GALTEMEXDestroyAllocatedMemory once finished with it.
		/// </summary>
		unsafe int GALTEMEXOfflineCapturePS(
			byte* i_pb_UserID,
			int i_i_ExternalKey,
			short i_s_IdentifierType,
			short i_s_Gender,
			short i_s_PopulationGroup,
			short i_s_SearchType,
			byte* i_pb_ASStaticInfo,
			IntPtr* o_ppuc_DataPackage,
			bool i_b_PreviousConvictions,
			uint i_ui_PremiumService);

		int GALTEMEXSetDisplayQualityScoreOff();

		int GALTEMEXSetDisplayQualityScoreOn();

		/// <summary>
		/// Only the portrait carries an explicit size (i_ui_PortraitSize); every other byte pointer
		/// has no length passed with it.
		/// </summary>
		unsafe int DNASIDVerifivation(
			byte* i_puc_UserID,
			uint i_i_IntegratorsKey,
			byte* i_puc_UserMachineReference,
			byte* i_puc_IDNumber,
			byte* i_puc_Portrait,
			uint i_ui_PortraitSize,
			int i_i_ApplicationCode,
			byte* i_puc_ReferenceNo,
			int i_i_ASHostReference,
			byte* o_puc_ASStaticIDInfoResult);

		/// <summary>
		/// Each finger buffer travels with its own finger number and byte size, so Finger1 and
		/// Finger2 are described by three arguments apiece in that order.
		/// </summary>
		unsafe int GALTEMEXFingerprintVerifivation(
			byte* i_puc_UserID,
			uint i_i_IntegratorsKey,
			byte* i_puc_UserMachineReference,
			byte* i_i_IDNumber,
			byte* i_puc_Portrait,
			uint i_ui_PortraitSize,
			int i_i_ApplicationCode,
			byte* i_puc_ReferenceNo,
			int i_i_ASHostReference,
			byte* i_puc_Finger1,
			uint i_ui_Finger1Nr,
			uint i_ui_Finger1Size,
			byte* i_puc_Finger2,
			uint i_ui_Finger2Nr,
			uint i_ui_Finger2Size,
			byte* o_puc_ASStaticFingerprintInfoResult,
			byte* o_puc_Portrait);

		/// <summary>
		/// The leading nine parameters match GALTEMEXFingerprintVerifivation in order. The two
		/// finger triples are replaced by a package pointer and its int size.
		/// </summary>
		unsafe int GALTEMEXFingerprintVerificationFromPackage(
			byte* i_puc_UserID,
			uint i_i_IntegratorsKey,
			byte* i_puc_UserMachineReference,
			byte* i_i_IDNumber,
			byte* i_puc_Portrait,
			uint i_ui_PortraitSize,
			int i_i_ApplicationCode,
			byte* i_puc_ReferenceNo,
			int i_i_ASHostReference,
			byte* i_puc_DataPackage,
			int i_i_ASOfflineDataPackageSize,
			byte* o_puc_ASStaticFingerprintInfoResult,
			byte* o_puc_Portrait);

		/// <summary>
		/// This shares the same nine leading inputs but takes no finger or package data and writes
		/// only the two output buffers.
		/// </summary>
		unsafe int GALTEMEXFingerprintVerificationByReference(
			byte* i_puc_UserID,
			uint i_i_IntegratorsKey,
			byte* i_puc_UserMachineReference,
			byte* i_i_IDNumber,
			byte* i_puc_Portrait,
			uint i_ui_PortraitSize,
			int i_i_ApplicationCode,
			byte* i_puc_ReferenceNo,
			int i_i_ASHostReference,
			byte* o_puc_ASStaticFingerprintInfoResultByRef,
			byte* o_puc_Portrait);

		/// <summary>
		/// IP and port are both passed as byte buffers rather than numbers.
		/// </summary>
		unsafe int GALTEMEXSetVerificationConnectionDetails(byte* i_puc_IP, byte* i_puc_Port);

		/// <summary>
		/// Both outputs are written into caller buffers without size arguments.
		/// </summary>
		unsafe int GALTEMEXGetVerificationConnectionDetails(byte* o_puc_IP, byte* o_puc_Port);

		int GALTEMEXSetVerificationShowProgress(short i_s_On);

		int GALTEMEXGetVerificationShowProgress();

		/// <summary>
		/// The package returned here is also written through an IntPtr*, so release it the same way
		/// as GALTEMEXOfflineCapturePS.
		/// </summary>
		unsafe int GALTEMEXOfflineCaptureVerification(
			byte* i_puc_UserID,
			uint i_ui_ExternalKey,
			byte* i_puc_ReferenceNo,
			byte* i_puc_UserMachineReference,
			byte* i_i_IDNumber,
			IntPtr* o_ppuc_DataPackage);

		/// <summary>
		/// The finger outputs are managed ushort arrays rather than pointers. No length is passed,
		/// so the caller allocates them large enough beforehand.
		/// </summary>
		unsafe int GALTEMEXRetrieveOfflineStaticDataAndFingerQuality(
			byte* i_puc_DataPackage,
			int i_i_ASOfflineDataPackageSize,
			byte* o_puc_ASStaticOfflineInfo,
			ushort[] o_pApus_FingerNumber,
			ushort[] o_pApus_FingerQuality);
	}
}
