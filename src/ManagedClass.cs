/*
 * Exposes the exported functions of ASIntegrationDll.dll to .NET and COM callers through one class
 * with no fields. Its public instance methods forward their arguments unchanged to matching
 * stdcall P/Invoke declarations and hand back the native Int32 result as is. Only
 * GALTEMEXCreateInterface does more: it first checks that the native library and ZentaRel.dll
 * carry the same file version. Buffers the native side allocates come out through IntPtr*
 * parameters and are released through GALTEMEXDestroyAllocatedMemory. Two static helpers copy
 * marshalable structures to and from byte arrays.
 */
using System;
using System.Runtime.InteropServices;
using System.Security.Permissions;
using System.Diagnostics;

// AS Integration Managed layer adds a level of indirection between unmanaged and main AS integration code


namespace ZentaRel
{
	/// <summary>
	/// COM sees this class under this fixed GUID, and COM activation uses the implicit public
	/// parameterless constructor. Deriving from MarshalByRefObject lets another AppDomain hold a
	/// proxy to an instance. Calls through that proxy run, and load the native DLL, in the
	/// AppDomain that created the instance.
	/// </summary>
	[GuidAttribute("16833B47-FCF4-4b7b-9CA8-C7DE0798F0FD"), ComVisible(true)]
	public class ManagedClass : MarshalByRefObject, IASCommunication
    {
        #region DllImport

        /// <summary>
        /// Every import below names the same DLL and the stdcall convention. The DLL is loaded on
        /// the first call to any of them, not when the class loads. A missing file or export
        /// therefore shows up as DllNotFoundException or EntryPointNotFoundException at that first
        /// call, inside the calling wrapper's try block. Boolean and bool parameters marshal by
        /// default as the 4-byte Win32 BOOL.
        /// </summary>
        [DllImport("ASIntegrationDll.dll", CallingConvention = CallingConvention.StdCall)]
        static extern Int32 ASCalibrateIdentixScanner();

        /// <summary>
        /// Called only from GALTEMEXCreateInterface, and only after its file version check passes.
        /// </summary>
        [DllImport("ASIntegrationDll.dll", CallingConvention = CallingConvention.StdCall)] static extern Int32 ASCreateInterface();

        /// <summary>
        /// Receives the address of the caller's IntPtr variable that holds the buffer address, not
        /// the buffer address itself.
        /// </summary>
        [DllImport("ASIntegrationDll.dll", CallingConvention = CallingConvention.StdCall)] static extern unsafe Int32 ASDestroyAllocatedMemory(IntPtr* i_pIntPtr_MemoryAddressOfBuffer);


        [DllImport("ASIntegrationDll.dll", CallingConvention = CallingConvention.StdCall)] static extern Int32 ASDestroyInterface();

        /// <summary>
        /// A raw Byte* carries no length, so the package size travels beside it. Nothing in this
        /// class pins the memory, so the caller must keep it fixed for the whole call.
        /// </summary>
        [DllImport("ASIntegrationDll.dll", CallingConvention = CallingConvention.StdCall)] static extern unsafe Int32 ASDisplayOfflineFingerData(Byte* i_pB_UserProfilePackage, Int32 i_i_UserProfilePackageSize);

        /// <summary>
        /// Takes the same package and size pair as ASDisplayOfflineFingerData, plus three Int16
        /// display flags passed by value.
        /// </summary>
        [DllImport("ASIntegrationDll.dll", CallingConvention = CallingConvention.StdCall)] static extern unsafe Int32 ASDisplayOfflineFingerDataEx(Byte* i_pb_DataPackage, Int32 i_i_ASOfflineDataPackageSize, Int16 i_s_DisplayPass, Int16 i_s_DisplayFail, Int16 i_s_DisplayCancel);

        /// <summary>
        /// The package buffer and its size are both filled by the native side; the buffer it
        /// returns is the kind to be handed back through GALTEMEXDestroyAllocatedMemory when done.
        /// </summary>
        [DllImport("ASIntegrationDll.dll", CallingConvention = CallingConvention.StdCall)] static extern unsafe Int32 ASDownloadUserProfilePackage(Byte* i_pb_UserID, IntPtr* o_pIntPtr_UserProfilePackage, ref Int32 o_rI_UserProfilePackageSize, bool i_b_ShowProgressScreen);

        /// <summary>
        /// The ref Int32 is marshalled as a pointer that the native side writes the last code into.
        /// The message buffer goes without a length, so it has to be as large as whatever the
        /// native side writes.
        /// </summary>
        [DllImport("ASIntegrationDll.dll", CallingConvention = CallingConvention.StdCall)] static extern unsafe Int32 ASGetLastMessage(ref Int32 o_ri_LastReturnCode, Byte* o_pb_LastMessage);

        [DllImport("ASIntegrationDll.dll", CallingConvention = CallingConvention.StdCall)] static extern Int32 ASGetTransPackageSize();

        [DllImport("ASIntegrationDll.dll", CallingConvention = CallingConvention.StdCall)] static extern Int32 ASGetVersion();

        /// <summary>
        /// As with the profile package download, the native side writes a buffer address into the
        /// IntPtr and its size into the ref Int32.
        /// </summary>
        [DllImport("ASIntegrationDll.dll", CallingConvention = CallingConvention.StdCall)] static extern unsafe Int32 ASGetDeviceFirmwareVersion(IntPtr* o_pIntPtr_FirmwareStringBuffer, ref Int32 o_i_FirmwareStringBufferSize);

        [DllImport("ASIntegrationDll.dll", CallingConvention = CallingConvention.StdCall)] static extern unsafe Int32 ASLoadUserProfilePackage(Byte* i_pB_UserProfilePackage, Int32 i_i_UserProfilePackageSize);

        /// <summary>
        /// The native side writes the captured package's address into *o_ppuc_DataPackage. Unlike
        /// ASDownloadUserProfilePackage, no size comes back with it.
        /// </summary>
        [DllImport("ASIntegrationDll.dll", CallingConvention = CallingConvention.StdCall)] static extern unsafe Int32 ASOfflineCapturePS(Byte* i_pb_UserID, Int32 i_i_ExternalKey, Int16 i_s_IdentifierType, Int16 i_s_Gender, Int16 i_s_PopulationGroup, Int16 i_s_SearchType, Byte* i_pb_ASStaticInfo, IntPtr* o_ppuc_DataPackage, bool i_b_PreviousConvictions, UInt32 i_ui_PremiumService);

        /// <summary>
        /// The Int16[] and Int32[] arrays are blittable, so the marshaller pins them and passes the
        /// address of their first element. Native writes therefore land straight in the managed
        /// arrays, whose lengths the native side is not told.
        /// </summary>
        [DllImport("ASIntegrationDll.dll", CallingConvention = CallingConvention.StdCall)]
        static extern unsafe Int32 ASRetrieveOfflineStaticDataAndImageDataBMP(char* i_puc_DataPackage, Int32 i_i_ASOfflineDataPackageSize, Int16 o_s_IdentifierType, Int16 o_s_Gender, Int16 o_s_PopulationGroup, Int16 o_s_SearchType, char* o_puc_ASStaticOfflineInfo, Int16[] o_pApus_FingerNumber, Int16[] o_pApus_FingerDimX, Int16[] o_pApus_FingerDimY, Int32[] o_pApus_ImageSize, char*[] o_pAuc_FingerImage);

        [DllImport("ASIntegrationDll.dll", CallingConvention = CallingConvention.StdCall)] static extern unsafe Int32 ASRequestResult(Boolean i_b_ShowProgress, Byte* i_pb_Identifier, Int32 i_i_ASHostReference);

        /// <summary>
        /// Scalar outputs come back through Int16 pointers the caller supplies, and the static info
        /// through a Byte* buffer with no length.
        /// </summary>
        [DllImport("ASIntegrationDll.dll", CallingConvention = CallingConvention.StdCall)] static extern unsafe Int32 ASRetrieveOfflineStaticData(Byte* i_pb_DataPackage, Int32 i_i_ASOfflineDataPackageSize, Int16* o_ps_IdentifierType, Int16* o_ps_Gender, Int16* o_ps_PopulationGroup, Int16* o_ps_SearchType, Byte* o_pb_ASStaticOfflineInfo);

        [DllImport("ASIntegrationDll.dll", CallingConvention = CallingConvention.StdCall)] static extern unsafe Int32 ASRetrieveUserProfilePackageStaticData(Byte* i_pB_UserProfilePackage, Int32 i_i_UserProfilePackageSize, Byte* o_pB_ASUserProfilePackageStaticData);

        /// <summary>
        /// Has the same parameter shape as ASRetrieveUserProfilePackageStaticData; only the export
        /// called differs.
        /// </summary>
        [DllImport("ASIntegrationDll.dll", CallingConvention = CallingConvention.StdCall)] static extern unsafe Int32 ASRetrieveUserProfilePackageStaticDataEx(Byte* i_pb_UserProfilePackage, Int32 i_i_UserProfilePackageSize, Byte* o_pb_ASUserProfilePackageStaticData);

        /// <summary>
        /// The IP and port are passed as byte pointers rather than strings, so the caller supplies
        /// whatever byte encoding and terminator the native side reads.
        /// </summary>
        [DllImport("ASIntegrationDll.dll", CallingConvention = CallingConvention.StdCall)] static extern unsafe Int32 ASSetConnectionDetails(Byte* i_pb_IP, Byte* i_pb_Port);

        /// <summary>
        /// Uses the same Byte* pair as the setter, but here the native side writes into the
        /// caller's buffers.
        /// </summary>
        [DllImport("ASIntegrationDll.dll", CallingConvention = CallingConvention.StdCall)] static extern unsafe Int32 ASGetConnectionDetails(Byte* i_pb_IP, Byte* i_pb_Port);

        [DllImport("ASIntegrationDll.dll", CallingConvention = CallingConvention.StdCall)] static extern Int32 ASSetDemoModeOff();

        [DllImport("ASIntegrationDll.dll", CallingConvention = CallingConvention.StdCall)] static extern Int32 ASSetDemoModeOn();

        [DllImport("ASIntegrationDll.dll", CallingConvention = CallingConvention.StdCall)] static extern Int32 ASSetFingerCaptureDevice(Int16 i_s_DeviceType);

        /// <summary>
        /// Takes an Int16 while ASGetTransPackageSize returns an Int32, so a value read back must
        /// fit in Int16 (at most 32767) before it can be set again.
        /// </summary>
        [DllImport("ASIntegrationDll.dll", CallingConvention = CallingConvention.StdCall)] static extern Int32 ASSetTransPackageSize(Int16 i_s_PackageSize);

        [DllImport("ASIntegrationDll.dll", CallingConvention = CallingConvention.StdCall)] static extern Int32 ASSignOffCurrentUser();

        /// <summary>
        /// The upload reference and integrator key are UInt32, unlike the Int32 keys some capture
        /// calls take.
        /// </summary>
        [DllImport("ASIntegrationDll.dll", CallingConvention = CallingConvention.StdCall)] static extern unsafe Int32 ASTransmitOfflineDataPackage(UInt32 i_ui_UploadRequestReference, UInt32 i_ui_IntegratorKey, Byte* i_pB_UserProfilePackage, Int32 i_i_UserProfilePackageSize);
        
        /// <summary>
        /// The default of 0 is a C# optional-parameter value that is baked in at each call site.
        /// Callers that omit the last argument therefore pass 0 to the native function.
        /// </summary>
        [DllImport("ASIntegrationDll.dll", CallingConvention = CallingConvention.StdCall)]static extern unsafe Int32 ASUpdateAndTransmitOfflineDataPackagePS(UInt32 i_ui_UploadRequestReference, UInt32 i_ui_IntegratorKey, UInt32 i_ui_PublicKey, Byte* i_pB_DataPackage, Int32 i_i_ASOfflineDataPackageSize, Int16 i_s_IdentifierType, Int16 i_s_Gender, Int16 i_s_PopulationGroup, Int16 i_s_SearchType, Byte* i_pB_ASStaticInfo, bool i_b_PreviousConvictions, UInt32 i_ui_PremiumService, UInt32 i_ui_VerificationSearch = 0);
        
        /// <summary>
        /// Same as the call above but with a sub-user buffer first. Its trailing default likewise
        /// compiles to 0 at call sites, although the public wrapper requires the argument.
        /// </summary>
        [DllImport("ASIntegrationDll.dll", CallingConvention = CallingConvention.StdCall)] static extern unsafe Int32 ASUpdateAndTransmitExtOfflineDataPackagePS(Byte* i_puc_SubUser, UInt32 i_ui_UploadRequestReference, UInt32 i_ui_IntegratorKey, UInt32 i_ui_PublicKey, Byte* i_pB_DataPackage, Int32 i_i_ASOfflineDataPackageSize, Int16 i_s_IdentifierType, Int16 i_s_Gender, Int16 i_s_PopulationGroup, Int16 i_s_SearchType, Byte* i_pB_ASStaticInfo, bool i_b_PreviousConvictions, UInt32 i_ui_PremiumService, UInt32 i_ui_VerificationSearch = 0);

        [DllImport("ASIntegrationDll.dll", CallingConvention = CallingConvention.StdCall)] static extern Int32 ASUserInterfaceSwitch(Boolean i_b_BackgroundPopupMessagesOn);

        /// <summary>
        /// Both flags marshal as 4-byte BOOL, and the user ID buffer goes without a length.
        /// </summary>
        [DllImport("ASIntegrationDll.dll", CallingConvention = CallingConvention.StdCall)] static extern unsafe Int32 ASUserSignOn(Byte* i_pb_UserID, Boolean i_b_AllowUserIDEdit, Boolean i_b_OnlineSignOn);

        [DllImport("ASIntegrationDll.dll", CallingConvention = CallingConvention.StdCall)] static extern unsafe Int32 ASValidateOfflineDataPackage(Byte* i_pB_UserProfilePackage, Int32 i_i_UserProfilePackageSize);

		/// <summary>
		/// This on/off pair takes no arguments, and nothing in this class records which of the two
		/// was called last.
		/// </summary>
		[DllImport("ASIntegrationDll.dll", CallingConvention = CallingConvention.StdCall)] static extern Int32 ASSetDisplayQualityScoreOn();

		[DllImport("ASIntegrationDll.dll", CallingConvention = CallingConvention.StdCall)] static extern Int32 ASSetDisplayQualityScoreOff();

        /// <summary>
        /// The portrait bytes come with an explicit UInt32 size. The result buffer has no length,
        /// so the caller must allocate as much as the native side writes.
        /// </summary>
        [DllImport("ASIntegrationDll.dll", CallingConvention = CallingConvention.StdCall)] 
        static extern unsafe Int32 ASIDVerification(
            Byte* i_puc_UserID, UInt32 i_i_IntegratorsKey, Byte* i_puc_UserMachineReference,                             Byte* i_puc_IDNumber,					
            Byte* i_puc_Portrait,                    UInt32 i_ui_PortraitSize,
            Int32 i_i_ApplicationCode,               Byte* i_puc_ReferenceNo, Int32 i_i_ASHostReference, Byte* o_puc_ASDIAStaticIDInfoResult 
            );

        /// <summary>
        /// Each of the two finger images comes as a pointer, a finger number and a byte size.
        /// Results go into two caller buffers that have no lengths.
        /// </summary>
        [DllImport("ASIntegrationDll.dll", CallingConvention = CallingConvention.StdCall)]
        static extern unsafe Int32 DN_ASFingerprintVerification(
            Byte* i_puc_UserID, UInt32 i_i_IntegratorsKey, Byte* i_puc_UserMachineReference, Byte* i_i_IDNumber, 
            Byte* i_puc_Portrait, UInt32 i_ui_PortraitSize, 
            Int32 i_i_ApplicationCode, Byte* i_puc_ReferenceNo, Int32 i_i_ASHostReference, 
            Byte* i_puc_Finger1, UInt32 i_ui_Finger1Nr, UInt32 i_ui_Finger1Size, 
            Byte* i_puc_Finger2, UInt32 i_ui_Finger2Nr, UInt32 i_ui_Finger2Size,
            Byte* o_puc_ASDIAStaticDHAInfoResult, Byte* o_puc_Portrait);
        /// <summary>
        /// Takes the same leading arguments as DN_ASFingerprintVerification, with a data package
        /// and its Int32 size in place of the two finger images.
        /// </summary>
        [DllImport("ASIntegrationDll.dll", CallingConvention = CallingConvention.StdCall)]
        static extern unsafe Int32 DN_ASFingerprintVerificationFromPackage(

            Byte* i_puc_UserID, UInt32 i_i_IntegratorsKey, Byte* i_puc_UserMachineReference, Byte* i_i_IDNumber,
            Byte* i_puc_Portrait, UInt32 i_ui_PortraitSize,
            Int32 i_i_ApplicationCode, Byte* i_puc_ReferenceNo, Int32 i_i_ASHostReference,
            Byte* i_puc_DataPackage, Int32 i_i_ASOfflineDataPackageSize,
            Byte* o_puc_AStaticFingerprintInfoResult, Byte* o_puc_Portrait
            );
        /// <summary>
        /// Takes the same leading arguments again, but with neither finger images nor a package;
        /// only the identity fields and the host reference go in.
        /// </summary>
        [DllImport("ASIntegrationDll.dll", CallingConvention = CallingConvention.StdCall)]
        static extern unsafe Int32 DN_ASFingerprintVerificationByReference(
            Byte* i_puc_UserID, UInt32 i_i_IntegratorsKey, Byte* i_puc_UserMachineReference, Byte* i_i_IDNumber,
            Byte* i_puc_Portrait, UInt32 i_ui_PortraitSize,
            Int32 i_i_ApplicationCode, Byte* i_puc_ReferenceNo, Int32 i_i_ASHostReference,
            Byte* o_puc_ASDIAStaticDHAInfoResultByRef, Byte* o_puc_Portrait);
        /// <summary>
        /// Takes the host reference as UInt32, while the verification calls above take it as Int32.
        /// </summary>
        [DllImport("ASIntegrationDll.dll", CallingConvention = CallingConvention.StdCall)]
        static extern unsafe Int32 DN_ASVerificationResultByAfisReference(
            UInt32 i_ui_ASHostReference, Byte* i_puc_IDNumber,
            Byte* o_puc_ASResultRetrieveByASRefResponse, Byte* o_puc_Portrait 
            );
        /// <summary>
        /// This IP and port pair is separate from the one ASSetConnectionDetails takes, and the
        /// wrappers never copy one into the other.
        /// </summary>
        [DllImport("ASIntegrationDll.dll", CallingConvention = CallingConvention.StdCall)]
        static extern unsafe Int32 ASSetVerificationConnectionDetails(Byte* i_puc_IP, Byte* i_puc_Port);
        [DllImport("ASIntegrationDll.dll", CallingConvention = CallingConvention.StdCall)]
        static extern unsafe Int32 ASGetVerificationConnectionDetails(Byte* o_puc_IP, Byte* o_puc_Port);

        /// <summary>
        /// Takes the on flag as an Int16 rather than a bool and returns the native int.
        /// </summary>
        [DllImport("ASIntegrationDll.dll", CallingConvention = CallingConvention.StdCall)] 
        static extern int ASSetVerificationShowProgress(Int16 i_s_On);

        [DllImport("ASIntegrationDll.dll", CallingConvention = CallingConvention.StdCall)] 
        static extern int ASGetVerificationShowProgress();

        /// <summary>
        /// The external key is UInt32 here, while ASOfflineCapturePS takes an Int32.
        /// </summary>
        [DllImport("ASIntegrationDll.dll", CallingConvention = CallingConvention.StdCall)] 
        static extern unsafe Int32 ASOfflineCaptureVerification(
            Byte* i_puc_UserID, 
            UInt32 i_ui_ExternalKey, Byte* i_puc_ReferenceNo, Byte* i_puc_UserMachineReference,         
            Byte* i_i_IDNumber, 
            IntPtr* o_ppuc_DataPackage
            );

        /// <summary>
        /// The UInt16[] arrays are blittable and pinned for the call, so the finger numbers and
        /// qualities written natively appear in the caller's arrays. Their lengths are not passed.
        /// </summary>
        [DllImport("ASIntegrationDll.dll", CallingConvention = CallingConvention.StdCall)]
        static extern unsafe Int32 ASRetrieveOfflineStaticDataAndFingerQuality(
            Byte* i_puc_DataPackage, Int32 i_i_ASOfflineDataPackageSize,Byte* o_puc_ASStaticOfflineInfo,
            UInt16[] o_pApus_FingerNumber, UInt16[] o_pApus_FingerQuality);
 

        #endregion

        #region Wrapper functions

        /// <summary>
        /// Forwards straight to ASIDVerification. The Byte* arguments are raw addresses that
        /// nothing here pins, so the caller must keep them fixed (through fixed or a pinned handle)
        /// until the method returns.
        /// </summary>
        public unsafe Int32 DNASIDVerifivation(Byte* i_puc_UserID, UInt32 i_i_IntegratorsKey, Byte* i_puc_UserMachineReference, Byte* i_puc_IDNumber, 
             Byte* i_puc_Portrait, UInt32 i_ui_PortraitSize,
             Int32 i_i_ApplicationCode, Byte* i_puc_ReferenceNo, Int32 i_i_ASHostReference, Byte* o_puc_ASStaticIDInfoResult)
        {
            // The 0 is overwritten as soon as the native call returns. If the call throws, the
            // method exits through the rethrow, so a returned 0 never stands for a failed call.
            Int32 i_ret = 0;
            try
            {
                // call unmanaged code - ?
                i_ret = ASIDVerification(i_puc_UserID, i_i_IntegratorsKey, i_puc_UserMachineReference, i_puc_IDNumber, i_puc_Portrait, i_ui_PortraitSize,
                    i_i_ApplicationCode, i_puc_ReferenceNo, i_i_ASHostReference, o_puc_ASStaticIDInfoResult);
            }
            catch (Exception ex)
            {
                // The new Exception is built from the message alone. The original exception type,
                // stack trace and inner exception do not reach the caller, who can only catch
                // Exception. Every wrapper below repeats this pattern.
                throw new Exception(ex.Message);
            }
            return i_ret;
        }

        /// <summary>
        /// Forwards all seventeen arguments, in declaration order, to DN_ASFingerprintVerification.
        /// It passes an input portrait with its size and a separate output portrait buffer that the
        /// native side fills.
        /// </summary>
        public unsafe Int32 GALTEMEXFingerprintVerifivation(
			Byte* i_puc_UserID, UInt32 i_i_IntegratorsKey, Byte* i_puc_UserMachineReference, Byte* i_i_IDNumber,
			Byte* i_puc_Portrait, UInt32 i_ui_PortraitSize,
			Int32 i_i_ApplicationCode, Byte* i_puc_ReferenceNo, Int32 i_i_ASHostReference,
			Byte* i_puc_Finger1, UInt32 i_ui_Finger1Nr, UInt32 i_ui_Finger1Size,
			Byte* i_puc_Finger2, UInt32 i_ui_Finger2Nr, UInt32 i_ui_Finger2Size,
			Byte* o_puc_ASStaticFingerprintInfoResult, Byte* o_puc_Portrait)
        {
            Int32 i_ret = 0;
            try
            {
                // call unmanaged code - ?
                i_ret = DN_ASFingerprintVerification(
					i_puc_UserID, i_i_IntegratorsKey, i_puc_UserMachineReference, i_i_IDNumber, 
					i_puc_Portrait, i_ui_PortraitSize, 
					i_i_ApplicationCode, i_puc_ReferenceNo, i_i_ASHostReference, 
					i_puc_Finger1, i_ui_Finger1Nr, i_ui_Finger1Size, 
					i_puc_Finger2, i_ui_Finger2Nr, i_ui_Finger2Size,
					o_puc_ASStaticFingerprintInfoResult, o_puc_Portrait);
            }
            catch (Exception ex)
            {
                throw new Exception(ex.Message);
            }
            return i_ret;
        }

        /// <summary>
        /// In this package-based variant, i_puc_DataPackage and its size replace the two finger
        /// images. A package held as an IntPtr from a capture call needs a cast to Byte* before it
        /// is passed.
        /// </summary>
        public unsafe Int32 GALTEMEXFingerprintVerificationFromPackage(

            Byte* i_puc_UserID, UInt32 i_i_IntegratorsKey, Byte* i_puc_UserMachineReference, Byte* i_i_IDNumber,
            Byte* i_puc_Portrait, UInt32 i_ui_PortraitSize,
            Int32 i_i_ApplicationCode, Byte* i_puc_ReferenceNo, Int32 i_i_ASHostReference,
            Byte* i_puc_DataPackage, Int32 i_i_ASOfflineDataPackageSize,
            Byte* o_puc_ASStaticFingerprintInfoResult, Byte* o_puc_Portrait
            )
        {
            Int32 i_ret = 0;
            try
            {
                // call unmanaged code - ?
                i_ret = DN_ASFingerprintVerificationFromPackage(
                    i_puc_UserID, i_i_IntegratorsKey, i_puc_UserMachineReference, i_i_IDNumber,
                    i_puc_Portrait, i_ui_PortraitSize,
                    i_i_ApplicationCode, i_puc_ReferenceNo,  i_i_ASHostReference,
                    i_puc_DataPackage, i_i_ASOfflineDataPackageSize,
                    o_puc_ASStaticFingerprintInfoResult, o_puc_Portrait) ;
            }
            catch (Exception ex)
            {
                throw new Exception(ex.Message);
            }
            return i_ret;
        }
        /// <summary>
        /// Takes no finger images and no package; only the identity fields and the host reference
        /// reach DN_ASFingerprintVerificationByReference.
        /// </summary>
        public unsafe Int32 GALTEMEXFingerprintVerificationByReference(
            Byte* i_puc_UserID, UInt32 i_i_IntegratorsKey, Byte* i_puc_UserMachineReference, Byte* i_i_IDNumber,
            Byte* i_puc_Portrait, UInt32 i_ui_PortraitSize,
            Int32 i_i_ApplicationCode, Byte* i_puc_ReferenceNo, Int32 i_i_ASHostReference,
            Byte* o_puc_ASStaticFingerprintInfoResultByRef, Byte* o_puc_Portrait
            )
        {
            Int32 i_ret = 0;
            try
            {
                // call unmanaged code - ?
                i_ret = DN_ASFingerprintVerificationByReference(
                    i_puc_UserID, i_i_IntegratorsKey, i_puc_UserMachineReference, i_i_IDNumber, 
                    i_puc_Portrait, i_ui_PortraitSize, 
                    i_i_ApplicationCode, i_puc_ReferenceNo, i_i_ASHostReference,
                    o_puc_ASStaticFingerprintInfoResultByRef, o_puc_Portrait);
            }
            catch (Exception ex)
            {
                throw new Exception(ex.Message);
            }
            return i_ret;
        }

        /// <summary>
        /// The host reference is UInt32 here but Int32 in the verification wrappers above. Values
        /// from 0 to Int32.MaxValue carry over unchanged. A negative Int32 cast across wraps, so -1
        /// becomes 4294967295.
        /// </summary>
        public unsafe Int32 GALTEMEXVerificationResultByAfisReference(            
            UInt32 i_ui_ASHostReference, Byte* i_puc_IDNumber, 
            Byte* o_puc_ASResultRetrieveByASRefResponse, Byte* o_puc_Portrait 
            )
        {
            Int32 i_ret = 0;
            try
            {
                // call unmanaged code - ?
                i_ret = DN_ASVerificationResultByAfisReference(
                    i_ui_ASHostReference, i_puc_IDNumber, o_puc_ASResultRetrieveByASRefResponse, o_puc_Portrait);
                    
            }
            catch (Exception ex)
            {
                throw new Exception(ex.Message);
            }
            return i_ret;
        }

        /// <summary>
        /// Stores the verification endpoint through the native call. This pair is independent of
        /// GALTEMEXSetConnectionDetails.
        /// </summary>
        public unsafe Int32 GALTEMEXSetVerificationConnectionDetails( Byte* i_puc_IP, Byte* i_puc_Port )
        {
            Int32 i_ret = 0;
            try
            {
                // call unmanaged code - ?
                i_ret = ASSetVerificationConnectionDetails(i_puc_IP, i_puc_Port);
            }
            catch (Exception ex)
            {
                throw new Exception(ex.Message);
            }
            return i_ret;
        }
        /// <summary>
        /// The native side fills the IP and port buffers, which go without lengths.
        /// </summary>
        public unsafe Int32 GALTEMEXGetVerificationConnectionDetails(Byte* o_puc_IP, Byte* o_puc_Port)
        {
            Int32 i_ret = 0;
            try
            {
                // call unmanaged code - ?
                i_ret = ASGetVerificationConnectionDetails(o_puc_IP, o_puc_Port);
            }
            catch (Exception ex)
            {
                throw new Exception(ex.Message);
            }
            return i_ret;
        }
        /// <summary>
        /// The native side writes a package address into *o_ppuc_DataPackage. That memory is
        /// allocated natively, and no size is returned with it.
        /// </summary>
        public unsafe Int32 GALTEMEXOfflineCaptureVerification(Byte* i_puc_UserID,UInt32 i_ui_ExternalKey,
            Byte* i_puc_ReferenceNo,  Byte* i_puc_UserMachineReference,         
            Byte* i_i_IDNumber,              IntPtr* o_ppuc_DataPackage)
        {
            Int32 i_ret = 0;
            try
            {
                // call unmanaged code - ?
                i_ret = ASOfflineCaptureVerification(i_puc_UserID, i_ui_ExternalKey, i_puc_ReferenceNo, i_puc_UserMachineReference, i_i_IDNumber, 
                    o_ppuc_DataPackage);
            }
            catch (Exception ex)
            {
                throw new Exception(ex.Message);
            }
            return i_ret;
        }
        /// <summary>
        /// Passes the Int16 flag as is; no conversion from bool happens here.
        /// </summary>
        public Int32 GALTEMEXSetVerificationShowProgress(Int16 i_s_On)
        {
             Int32 i_ret = 0;
            try
            {
                // call unmanaged code - ?
                i_ret = ASSetVerificationShowProgress(i_s_On);
            }
            catch (Exception ex)
            {
                throw new Exception(ex.Message);
            }
            return i_ret;
        }
        /// <summary>
        /// Returns whatever int the native getter reports, without mapping it to a bool.
        /// </summary>
        public Int32 GALTEMEXGetVerificationShowProgress( )
        {
            Int32 i_ret = 0;
            try
            {
                // call unmanaged code - ?
                i_ret = ASGetVerificationShowProgress();
            }
            catch (Exception ex)
            {
                throw new Exception(ex.Message);
            }
            return i_ret;
        }

        /// <summary>
        /// Forwards to the native switch with no arguments. GALTEMEXSetDisplayQualityScoreOn is its
        /// counterpart.
        /// </summary>
        public Int32 GALTEMEXSetDisplayQualityScoreOff()
        {
            Int32 i_ret = 0;
            try
            {
                // call unmanaged code - ?
                i_ret = ASSetDisplayQualityScoreOff();
            }
            catch (Exception ex)
            {
                throw new Exception(ex.Message);
            }
            return i_ret;
        }

        public Int32 GALTEMEXSetDisplayQualityScoreOn()
        {
            Int32 i_ret = 0;
            try
            {
                // call unmanaged code - ?
                i_ret = ASSetDisplayQualityScoreOn();
            }
            catch (Exception ex)
            {
                throw new Exception(ex.Message);
            }
            return i_ret;
        }

        /// <summary>
        /// The caller's UInt16[] arrays are pinned during the call and receive the native output
        /// directly. Because no lengths are passed, they must already be large enough.
        /// </summary>
        public unsafe Int32 GALTEMEXRetrieveOfflineStaticDataAndFingerQuality( 
			Byte* i_puc_DataPackage, Int32 i_i_ASOfflineDataPackageSize, Byte* o_puc_ASStaticOfflineInfo, 
            UInt16[] o_pApus_FingerNumber, UInt16[] o_pApus_FingerQuality)
        {
            Int32 i_ret = 0;
            try
            {
                // call unmanaged code - ?
                i_ret = ASRetrieveOfflineStaticDataAndFingerQuality(
					i_puc_DataPackage, i_i_ASOfflineDataPackageSize, o_puc_ASStaticOfflineInfo, 
                    o_pApus_FingerNumber, o_pApus_FingerQuality);
            }
            catch (Exception ex)
            {
                throw new Exception(ex.Message);
            }
            return i_ret;
        }
        /// <summary>
        /// Forwards to ASCalibrateIdentixScanner with no arguments and returns its code.
        /// </summary>
        public Int32 GALTEMEXCalibrateIdentixScanner()
        {
            Int32 i_ret = 0;
            try
            {
                // call unmanaged code 
                i_ret = ASCalibrateIdentixScanner();
            }
            catch (Exception ex)
            {
                throw new Exception(ex.Message);
            }
            return i_ret;
        }

        /// <summary>
        /// Appends the given folders to this process's PATH only; the user and machine variables
        /// are untouched. With PATH set to A and paths {B, C}, the result is A;B;C. An unset PATH
        /// yields a leading semicolon, and an empty array yields a trailing one.
        /// </summary>
        static void AddEnvironmentPaths(string[] paths)
        {
            // GetEnvironmentVariable returns null when PATH is unset, and the ?? turns that into
            // an empty string before concatenation.
            string path = Environment.GetEnvironmentVariable("PATH") ?? string.Empty;
            path = path + ";" + string.Join(";", paths);
            Environment.SetEnvironmentVariable("PATH", path);
        }
        /// <summary>
        /// Calls ASCreateInterface only when the two files' FileVersion strings match exactly. On a
        /// mismatch it throws before any native call, so no interface is created.
        /// </summary>
        public Int32 GALTEMEXCreateInterface()
        {
            Int32 i_ret = 0;

            // Both version reads resolve against the folder this assembly was loaded from, whatever
            // the host process's working directory. FileVersionInfo.GetVersionInfo throws
            // FileNotFoundException when either file is absent there, and that exception escapes
            // this method unwrapped because it is raised outside the try block.
            string folder = System.IO.Path.GetDirectoryName(typeof(ManagedClass).Assembly.Location);
            // The comparison below is ordinal string equality of the version resources, not of
            // numeric versions. Two spellings of one version with different padding therefore do
            // not match. Two null FileVersion values compare equal.
            FileVersionInfo nativeVersionInfo = FileVersionInfo.GetVersionInfo(folder + "\\ASIntegrationDll.dll");
            FileVersionInfo managedVersionInfo = FileVersionInfo.GetVersionInfo(folder + "\\ZentaRel.dll");

            //compare versions
            if (nativeVersionInfo.FileVersion == managedVersionInfo.FileVersion)
            {
                // call unmanaged code 
                try
                {
                    // Only this native call sits inside the try. The version reads above and the
                    // mismatch throw below are outside it, so their exceptions are not rewrapped.
                    i_ret = ASCreateInterface();
                }
                catch (Exception ex)
                {
                    throw new Exception(ex.Message);
                }
            }
            else
            {
                // The message names both file versions, so the mismatched pair can be read from
                // the exception text alone.
                throw new Exception("ASIntegrationDll file version " + nativeVersionInfo.FileVersion + " mismatch with ZentaRel file version " + managedVersionInfo.FileVersion);
            }
            return i_ret;
        }
        /// <summary>
        /// Releases a buffer allocated by the native library, such as the packages from
        /// GALTEMEXOfflineCapturePS, GALTEMEXOfflineCaptureVerification or GALTEMEXDownloadUserProfilePackage;
        /// freeing those buffers with managed allocators would not match the native allocation.
        /// </summary>
        public unsafe Int32 GALTEMEXDestroyAllocatedMemory(IntPtr* i_pIntPtr_MemoryAddressOfBuffer)
        {
            Int32 i_ret = 0;
            try
            {
                // call unmanaged code - ?
                i_ret = ASDestroyAllocatedMemory(i_pIntPtr_MemoryAddressOfBuffer);
            }
            catch (Exception ex)
            {
                throw new Exception(ex.Message);
            }
            return i_ret;
        }
        /// <summary>
        /// Counterpart of GALTEMEXCreateInterface. Nothing in this class tracks whether an
        /// interface exists, so the native side alone handles a call made without one.
        /// </summary>
        public Int32 GALTEMEXDestroyInterface()
        {
            Int32 i_ret = 0;
            try
            {
                // call unmanaged code - ?
                i_ret = ASDestroyInterface();
            }
            catch (Exception ex)
            {
                throw new Exception(ex.Message);
            }
            return i_ret;
        }
        /// <summary>
        /// Hands the package bytes and their count to the native display call unchanged.
        /// </summary>
        public unsafe Int32 GALTEMEXDisplayOfflineFingerData(Byte* i_pB_UserProfilePackage, Int32 i_i_UserProfilePackageSize)
        {
            Int32 i_ret = 0;
            try
            {
                // call unmanaged code - ?
                i_ret = ASDisplayOfflineFingerData(i_pB_UserProfilePackage, i_i_UserProfilePackageSize);
            }
            catch (Exception ex)
            {
                throw new Exception(ex.Message);
            }
            return i_ret;
        }
        /// <summary>
        /// Adds three Int16 flags to the display call; they are forwarded as is, without checking.
        /// </summary>
        public unsafe Int32 GALTEMEXDisplayOfflineFingerDataEx(Byte* i_pb_DataPackage, Int32 i_i_ASOfflineDataPackageSize, Int16 i_s_DisplayPass, Int16 i_s_DisplayFail, Int16 i_s_DisplayCancel)
        {
            Int32 i_ret = 0;
            try
            {
                // call unmanaged code - ?
                i_ret = ASDisplayOfflineFingerDataEx(i_pb_DataPackage, i_i_ASOfflineDataPackageSize, i_s_DisplayPass, i_s_DisplayFail, i_s_DisplayCancel);
            }
            catch (Exception ex)
            {
                throw new Exception(ex.Message);
            }
            return i_ret;
        }
        /// <summary>
        /// The size is forwarded by reference, so the native side writes the package size straight
        /// into the caller's variable. The package address lands in *o_pIntPtr_UserProfilePackage.
        /// </summary>
        public unsafe Int32 GALTEMEXDownloadUserProfilePackage(Byte* i_pb_UserID, IntPtr* o_pIntPtr_UserProfilePackage, ref Int32 o_rI_UserProfilePackageSize, bool i_b_ShowProgressScreen)
        {
            Int32 i_ret = 0;
            try
            {
                // call unmanaged code - ?
                i_ret = ASDownloadUserProfilePackage(i_pb_UserID, o_pIntPtr_UserProfilePackage, ref o_rI_UserProfilePackageSize, i_b_ShowProgressScreen);
            }
            catch (Exception ex)
            {
                throw new Exception(ex.Message);
            }
            return i_ret;

        }
        /// <summary>
        /// The last native code comes back through the ref parameter and the message text into
        /// o_pb_LastMessage. The method's own return value is held in a separate variable from that
        /// code.
        /// </summary>
        public unsafe Int32 GALTEMEXGetLastMessage(ref Int32 o_ri_LastReturnCode, Byte* o_pb_LastMessage)
        {
            Int32 i_ret = 0;
            try
            {
                // call unmanaged code - ?
                i_ret = ASGetLastMessage(ref o_ri_LastReturnCode, o_pb_LastMessage);
            }
            catch (Exception ex)
            {
                throw new Exception(ex.Message);
            }
            return i_ret;
        }
        /// <summary>
        /// Read counterpart of GALTEMEXSetTransPackageSize; it returns an Int32 even though the
        /// setter takes an Int16.
        /// </summary>
        public Int32 GALTEMEXGetTransPackageSize()
        {
            Int32 i_ret = 0;
            try
            {
                // call unmanaged code - ?
                i_ret = ASGetTransPackageSize();
            }
            catch (Exception ex)
            {
                throw new Exception(ex.Message);
            }
            return i_ret;
        }
        /// <summary>
        /// Returns the native version number as an Int32. It is separate from the check in
        /// GALTEMEXCreateInterface, which reads file version resources instead.
        /// </summary>
        public Int32 GALTEMEXGetVersion()
        {
            Int32 i_ret = 0;
            try
            {
                // call unmanaged code - ?
                i_ret = ASGetVersion();
            }
            catch (Exception ex)
            {
                throw new Exception(ex.Message);
            }
            return i_ret;
        }
        /// <summary>
        /// The native side writes the firmware string buffer address and its size through the
        /// IntPtr* and the ref Int32.
        /// </summary>
        public unsafe Int32 GALTEMEXGetDeviceFirmwareVersion(IntPtr* o_pIntPtr_FirmwareStringBuffer, ref Int32 o_i_FirmwareStringBufferSize)
        {
            Int32 i_ret = 0;
            try
            {
                // call unmanaged code - ?
                i_ret = ASGetDeviceFirmwareVersion(o_pIntPtr_FirmwareStringBuffer, ref o_i_FirmwareStringBufferSize);
            }
            catch (Exception ex)
            {
                throw new Exception(ex.Message);
            }
            return i_ret;
        }
        /// <summary>
        /// Hands a profile package and its byte count to the native library. A package held as an
        /// IntPtr needs a cast to Byte* first.
        /// </summary>
        public unsafe Int32 GALTEMEXLoadUserProfilePackage(Byte* i_pB_UserProfilePackage, Int32 i_i_UserProfilePackageSize)
        {
            Int32 i_ret = 0;
            try
            {
                // call unmanaged code
                i_ret = ASLoadUserProfilePackage(i_pB_UserProfilePackage, i_i_UserProfilePackageSize);
            }
            catch (Exception ex)
            {
                throw new Exception(ex.Message);
            }
            return i_ret;

        }
        /// <summary>
        /// Forwards the capture request, and the resulting package address is written through
        /// o_ppuc_DataPackage. The identifier type, gender, population group and search type go
        /// through as Int16 codes, unchecked.
        /// </summary>
        public unsafe Int32 GALTEMEXOfflineCapturePS(
            Byte* i_pb_UserID, Int32 i_i_ExternalKey, Int16 i_s_IdentifierType, Int16 i_s_Gender,
            Int16 i_s_PopulationGroup, Int16 i_s_SearchType, Byte* i_pb_ASStaticInfo, IntPtr* o_ppuc_DataPackage,
            bool i_b_PreviousConvictions, UInt32 i_ui_PremiumService)
        {
            Int32 i_ret = 0;
            try
            {
                // call unmanaged code - ?
                i_ret = ASOfflineCapturePS(i_pb_UserID, i_i_ExternalKey, i_s_IdentifierType, i_s_Gender, i_s_PopulationGroup, i_s_SearchType, i_pb_ASStaticInfo, o_ppuc_DataPackage, i_b_PreviousConvictions, i_ui_PremiumService);
            }
            catch (Exception ex)
            {
                throw new Exception(ex.Message);
            }
            return i_ret;
        }


        /// <summary>
        /// Like the verification calls, this takes the host reference as an Int32.
        /// </summary>
        public unsafe Int32 GALTEMEXRequestResult(Boolean i_b_ShowProgress, Byte* i_pb_Identifier, Int32 i_i_ASHostReference)
        {
            Int32 i_ret = 0;
            try
            {
                // call unmanaged code - ?
                i_ret = ASRequestResult(i_b_ShowProgress, i_pb_Identifier, i_i_ASHostReference);
            }
            catch (Exception ex)
            {
                throw new Exception(ex.Message);
            }
            return i_ret;

        }
        /// <summary>
        /// The caller's Int16* targets receive the scalar fields. i_i_ASOfflineDataPackageSize
        /// tells the native side how many package bytes it may read.
        /// </summary>
        public unsafe Int32 GALTEMEXRetrieveOfflineStaticData(Byte* i_pb_DataPackage, Int32 i_i_ASOfflineDataPackageSize, Int16* o_ps_IdentifierType, Int16* o_ps_Gender, Int16* o_ps_PopulationGroup, Int16* o_ps_SearchType, Byte* o_pb_ASStaticOfflineInfo)
        {
            Int32 i_ret = 0;
            try
            {
                // call unmanaged code - ?
                i_ret = ASRetrieveOfflineStaticData(i_pb_DataPackage, i_i_ASOfflineDataPackageSize, o_ps_IdentifierType, o_ps_Gender, o_ps_PopulationGroup, o_ps_SearchType, o_pb_ASStaticOfflineInfo);
            }
            catch (Exception ex)
            {
                throw new Exception(ex.Message);
            }
            return i_ret;
        }

        public unsafe Int32 GALTEMEXRetrieveUserProfilePackageStaticData(Byte* i_pB_UserProfilePackage, Int32 i_i_UserProfilePackageSize, Byte* o_pB_ASUserProfilePackageStaticData)
        {
            Int32 i_ret = 0;
            try
            {
                // call unmanaged code - ?                
                i_ret = ASRetrieveUserProfilePackageStaticData(i_pB_UserProfilePackage, i_i_UserProfilePackageSize, o_pB_ASUserProfilePackageStaticData);
            }
            catch (Exception ex)
            {
                throw new Exception(ex.Message);
            }
            return i_ret;
        }
        /// <summary>
        /// The Ex variant takes the same arguments and calls
        /// ASRetrieveUserProfilePackageStaticDataEx.
        /// </summary>
        public unsafe Int32 GALTEMEXRetrieveUserProfilePackageStaticDataEx(Byte* i_pb_UserProfilePackage, Int32 i_i_UserProfilePackageSize, Byte* o_pb_ASUserProfilePackageStaticData)
        {
            Int32 i_ret = 0;
            try
            {
                // call unmanaged code 
                i_ret = ASRetrieveUserProfilePackageStaticDataEx(i_pb_UserProfilePackage, i_i_UserProfilePackageSize, o_pb_ASUserProfilePackageStaticData);
            }
            catch (Exception ex)
            {
                throw new Exception(ex.Message);
            }
            return i_ret;

        }
        /// <summary>
        /// Passes the IP and port buffers to the native setter without copying or checking them.
        /// </summary>
        public unsafe Int32 GALTEMEXSetConnectionDetails(Byte* i_pb_IP, Byte* i_pb_Port)
        {
            Int32 i_ret = 0;
            try
            {
                // call unmanaged code - ?
                i_ret = ASSetConnectionDetails(i_pb_IP, i_pb_Port);
            }
            catch (Exception ex)
            {
                throw new Exception(ex.Message);
            }
            return i_ret;

        }
        /// <summary>
        /// The native getter fills the two Byte* buffers, which go without lengths.
        /// </summary>
        public unsafe Int32 GALTEMEXGetConnectionDetails(Byte* i_pb_IP, Byte* i_pb_Port)
        {
            Int32 i_ret = 0;
            try
            {
                // call unmanaged code - ?
                i_ret = ASGetConnectionDetails(i_pb_IP, i_pb_Port);
            }
            catch (Exception ex)
            {
                throw new Exception(ex.Message);
            }
            return i_ret;
        }
        /// <summary>
        /// Forwards with no arguments; GALTEMEXSetDemoModeOn below is its counterpart.
        /// </summary>
        public Int32 GALTEMEXSetDemoModeOff()
        {
            Int32 i_ret = 0;
            try
            {
                // call unmanaged code - ?
                i_ret = ASSetDemoModeOff();
            }
            catch (Exception ex)
            {
                throw new Exception(ex.Message);
            }
            return i_ret;
        }
        public Int32 GALTEMEXSetDemoModeOn()
        {
            Int32 i_ret = 0;
            try
            {
                // call unmanaged code - ?
                i_ret = ASSetDemoModeOn();
            }
            catch (Exception ex)
            {
                throw new Exception(ex.Message);
            }
            return i_ret;
        }
        /// <summary>
        /// The device type is an Int16 code that is passed on without checking.
        /// </summary>
        public Int32 GALTEMEXSetFingerCaptureDevice(Int16 i_s_DeviceType)
        {
            Int32 i_ret = 0;
            try
            {
                // call unmanaged code - ?
                i_ret = ASSetFingerCaptureDevice(i_s_DeviceType);
            }
            catch (Exception ex)
            {
                throw new Exception(ex.Message);
            }
            return i_ret;
        }
        /// <summary>
        /// Int16 caps the size at 32767. Casting a larger Int32 in an unchecked context wraps it,
        /// so 40000 becomes -25536.
        /// </summary>
        public Int32 GALTEMEXSetTransPackageSize(Int16 i_s_PackageSize)
        {
            Int32 i_ret = 0;
            try
            {
                // call unmanaged code - ?
                i_ret = ASSetTransPackageSize(i_s_PackageSize);
            }
            catch (Exception ex)
            {
                throw new Exception(ex.Message);
            }
            return i_ret;
        }
        public Int32 GALTEMEXSignOffCurrentUser()
        {
            Int32 i_ret = 0;
            try
            {
                // call unmanaged code - ?
                i_ret = ASSignOffCurrentUser();
            }
            catch (Exception ex)
            {
                throw new Exception(ex.Message);
            }
            return i_ret;
        }
        /// <summary>
        /// The upload reference and integrator key go through as UInt32, and the package as a
        /// pointer with its byte count.
        /// </summary>
        public unsafe Int32 GALTEMEXTransmitOfflineDataPackage(UInt32 i_ui_UploadRequestReference, UInt32 i_ui_IntegratorKey, Byte* i_pB_UserProfilePackage, Int32 i_i_UserProfilePackageSize)
        {
            Int32 i_ret = 0;
            try
            {
                // call unmanaged code - ?
                i_ret = ASTransmitOfflineDataPackage(i_ui_UploadRequestReference, i_ui_IntegratorKey, i_pB_UserProfilePackage, i_i_UserProfilePackageSize);
            }
            catch (Exception ex)
            {
                throw new Exception(ex.Message);
            }
            return i_ret;
        }
        /// <summary>
        /// The default of 0 for i_ui_VerificationSearch is compiled into callers that leave it out,
        /// then passed on to the native call as an explicit 0.
        /// </summary>
        public unsafe Int32 GALTEMEXUpdateAndTransmitOfflineDataPackagePS(UInt32 i_ui_UploadRequestReference, UInt32 i_ui_IntegratorKey, UInt32 i_ui_PublicKey, Byte* i_pB_DataPackage, Int32 i_i_ASOfflineDataPackageSize, Int16 i_s_IdentifierType, Int16 i_s_Gender, Int16 i_s_PopulationGroup, Int16 i_s_SearchType, Byte* i_pB_ASStaticInfo, bool i_b_PreviousConvictions, UInt32 i_ui_PremiumService, UInt32 i_ui_VerificationSearch = 0)
        {
            Int32 i_ret = 0;
            try
            {
                // call unmanaged code - ?
                i_ret = ASUpdateAndTransmitOfflineDataPackagePS(i_ui_UploadRequestReference, i_ui_IntegratorKey, i_ui_PublicKey, i_pB_DataPackage, i_i_ASOfflineDataPackageSize, i_s_IdentifierType, i_s_Gender, i_s_PopulationGroup, i_s_SearchType, i_pB_ASStaticInfo, i_b_PreviousConvictions, i_ui_PremiumService, i_ui_VerificationSearch);
            }
            catch (Exception ex)
            {
                throw new Exception(ex.Message);
            }
            return i_ret;
        }
        /// <summary>
        /// Same as GALTEMEXUpdateAndTransmitOfflineDataPackagePS but with a sub-user buffer first; here
        /// i_ui_VerificationSearch has no default and must always be supplied.
        /// </summary>
        public unsafe Int32 GALTEMEXUpdateAndTransmitExtOfflineDataPackagePS(Byte* i_AS_SubUser, UInt32 i_ui_UploadRequestReference, UInt32 i_ui_IntegratorKey, UInt32 i_ui_PublicKey, Byte* i_pB_DataPackage, Int32 i_i_ASOfflineDataPackageSize, Int16 i_s_IdentifierType, Int16 i_s_Gender, Int16 i_s_PopulationGroup, Int16 i_s_SearchType, Byte* i_pB_ASStaticInfo, bool i_b_PreviousConvictions, UInt32 i_ui_PremiumService, UInt32 i_ui_VerificationSearch)
        {
            Int32 i_ret = 0;
            try
            {
                // call unmanaged code - ?
                i_ret = ASUpdateAndTransmitExtOfflineDataPackagePS(i_AS_SubUser, i_ui_UploadRequestReference, i_ui_IntegratorKey, i_ui_PublicKey, i_pB_DataPackage, i_i_ASOfflineDataPackageSize, i_s_IdentifierType, i_s_Gender, i_s_PopulationGroup, i_s_SearchType, i_pB_ASStaticInfo, i_b_PreviousConvictions, i_ui_PremiumService, i_ui_VerificationSearch);
            }
            catch (Exception ex)
            {
                throw new Exception(ex.Message);
            }
            return i_ret;
        }
        /// <summary>
        /// The bool marshals as a 4-byte BOOL for the native switch.
        /// </summary>
        public Int32 GALTEMEXUserInterfaceSwitch(Boolean i_b_BackgroundPopupMessagesOn)
        {
            Int32 i_ret = 0;
            try
            {
                // call unmanaged code - ?
                i_ret = ASUserInterfaceSwitch(i_b_BackgroundPopupMessagesOn);
            }
            catch (Exception ex)
            {
                throw new Exception(ex.Message);
            }
            return i_ret;
        }
        /// <summary>
        /// Both flags are forwarded as BOOL, and the user ID goes as a raw Byte* with no length.
        /// </summary>
        public unsafe Int32 GALTEMEXUserSignOn(Byte* i_pb_UserID, Boolean i_b_AllowUserIDEdit, Boolean i_b_OnlineSignOn)
        {
            Int32 i_ret = 0;
            try
            {
                // call unmanaged code - ?
                i_ret = ASUserSignOn(i_pb_UserID, i_b_AllowUserIDEdit, i_b_OnlineSignOn);
            }
            catch (Exception ex)
            {
                throw new Exception(ex.Message);
            }
            return i_ret;
        }
        /// <summary>
        /// Hands the package and its size to the native validator and returns its code unchanged.
        /// </summary>
        public unsafe Int32 GALTEMEXValidateOfflineDataPackage(Byte* i_pB_UserProfilePackage, Int32 i_i_UserProfilePackageSize)
        {
            Int32 i_ret = 0;
            try
            {
                // call unmanaged code - ?
                i_ret = ASValidateOfflineDataPackage(i_pB_UserProfilePackage, i_i_UserProfilePackageSize);
            }
            catch (Exception ex)
            {
                throw new Exception(ex.Message);
            }
            return i_ret;
        }
        #endregion

        #region Raw Serialization / Deserialization functions

        /// <summary>
        /// Copies the leading bytes of rawdatas into a new instance of anytype by marshalling and
        /// returns it boxed. For an 8-byte struct, a 6-byte array returns null. A 10-byte array is
        /// read from its first 8 bytes, and the last 2 are ignored.
        /// </summary>
        public static object RawDeserializeEx(byte[] rawdatas, Type anytype)
        {
            // An array shorter than the marshalled size returns null instead of being read past
            // its end. A null array throws when .Length is read.
            if (Marshal.SizeOf(anytype) > rawdatas.Length)
            {
                return null;
            }

            // Pinning stops the garbage collector from moving the array while PtrToStructure reads
            // from its address.
            GCHandle handle = GCHandle.Alloc(rawdatas, GCHandleType.Pinned);
            object rtn = Marshal.PtrToStructure(handle.AddrOfPinnedObject(), anytype);
            // Freeing the handle unpins the array. The returned object is a separate copy and does
            // not refer to the array.
            handle.Free();

            return rtn;
        }

        /// <summary>
        /// Does the reverse of RawDeserializeEx. The result is exactly Marshal.SizeOf(anything)
        /// bytes long, so passing it back with the same type passes the size check.
        /// </summary>
        public static Byte[] RawSerializeEx(object anything)
        {

            Byte[] rawdatas = new Byte[Marshal.SizeOf(anything)];
            // The array is pinned so that StructureToPtr can write through a fixed address.
            GCHandle handle = GCHandle.Alloc(rawdatas, GCHandleType.Pinned);

            IntPtr buffer = handle.AddrOfPinnedObject();
            // fDeleteOld is false because the new array starts zero-filled and holds no earlier
            // structure whose unmanaged fields would need freeing.
            Marshal.StructureToPtr(anything, buffer, false);
            // Unpins the array once the copy is done, so the garbage collector can move it again.
            handle.Free();

            return rawdatas;
        }

        #endregion

    }
}
