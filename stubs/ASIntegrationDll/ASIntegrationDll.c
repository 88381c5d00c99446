/*
 * Stand-in for ASIntegrationDll.dll, the native SDK of the fingerprint scanner and of the AS host.
 * It is not ZentaRel's code and is never shipped with it: neither the SDK, its scanner nor its host
 * can be had here, so this plain replacement keeps their state in process memory and lets
 * ZentaRel.ManagedClass run. ../shared/stand-in.md says what each export does; the status codes
 * below are the stand-in's own. On Windows the real SDK's ASIntegrationDll.dll takes its place.
 */
#include <stdarg.h>
#include <stdint.h>
#include <stdio.h>
#include <stdlib.h>
#include <string.h>
#include <time.h>

enum
{
	AS_OK = 0,
	AS_NO_INTERFACE = 1,
	AS_NOT_SIGNED_ON = 2,
	AS_BAD_ARGUMENT = 3,
	AS_INVALID_PACKAGE = 4,
	AS_NOT_FOUND = 5,
	AS_NO_CONNECTION = 6
};

#define AS_VERSION 100
#define AS_TEXT 64
#define AS_FINGERS 10
#define AS_REGISTER 64

/* The records of src/Ts_*.cs, field for field, with the platform's natural alignment. */
typedef struct
{
	char Identifier[20], FirstNames[50], Surname[50], ContactNumber[13], CountryOfBirth[30], DateOfBirth[8];
	char Address1[40], Address2[40], PreviousCharges1[85], PreviousCharges2[85], FingerPrintsTakenAt[30];
	char ReasonForEnquiry1[47], ReasonForEnquiry2[47], BarcodeOrReference[20], ReceiptDetail[20];
} Ts_ASStaticInfo;

typedef struct
{
	char UserID[20], Name[20], Surname[20];
	char UserReference[4], InstitutionReference[4], UserSecurityLevel[4], EnrollDate[4], EnrollTime[4];
	unsigned char NumberOfFingersAvailable;
} Ts_ASUserProfileStaticInfoEx;

typedef struct
{
	char FirstNames[50], Reference[10], ResponseCode[10], ResponseMessage[100], Status[10], Surname[50];
	char ResultDateTime[50], VerificationReference[10];
} Ts_ASStaticIDVerificationInfoResult;

typedef struct
{
	char VerificationReference[10], FirstNames[50];
	unsigned char *Portrait;
	char PortraitSize[10], ResponseCode[10], ResponseMessage[100], Status[10], Surname[50], ResultDateTime[50];
} Ts_ASStaticFingerprintResponse;

typedef struct
{
	char FirstNames[50], IDNumber[50];
	unsigned char *Portrait;
	char PortraitSize[10], Reference[50], ResponseCode[10], ResponseMessage[100], Status[10], Surname[50];
	char ResultDateTime[50], VerificationReference[10];
} Ts_ASStaticFingerprintResponseByRef;

typedef struct
{
	char VerificationReference[10], FirstNames[50];
	unsigned char *Portrait;
	char PortraitSize[10], ResponseCode[10], ResponseMessage[100], ResultsDateTime[50], Status[10], Surname[50];
} Ts_ASResultRetrieveByASRefResponse;

/* The packages, packed and little-endian: a data package's header is followed by its fingers. */
#pragma pack(push, 1)
typedef struct
{
	char magic[4];
	int32_t size;
	char UserID[20];
	int32_t externalKey;
	int16_t identifierType, gender, populationGroup, searchType;
	Ts_ASStaticInfo info;
	int32_t previousConvictions;
	uint32_t premiumService;
	uint16_t fingerCount;
} PackageHeader;

typedef struct
{
	uint16_t number, quality, length;
} FingerHeader;

typedef struct
{
	char magic[4];
	int32_t size;
	Ts_ASUserProfileStaticInfoEx profile;
} ProfilePackage;
#pragma pack(pop)

/* The host's register of uploads, which ASDestroyInterface keeps. */
typedef struct
{
	int used;
	uint32_t hostReference, integratorKey, publicKey, verificationSearch;
	char user[AS_TEXT];
	unsigned long sequence;
	time_t time;
	unsigned char *package;
} Upload;

static Upload g_uploads[AS_REGISTER];
static unsigned long g_uploadSequence;

/* A verification's result; the host keeps those of the fingerprint verifications, with a copy of the portrait. */
typedef struct
{
	int used;
	uint32_t hostReference;
	char idNumber[AS_TEXT], firstNames[51], surname[51], responseCode[11], status[11], responseMessage[101], dateTime[51];
	char verificationReference[11];
	unsigned char *portrait;
	uint32_t portraitSize;
} Verdict;

static Verdict g_results[AS_REGISTER];

/* The settings and sign-on that ASCreateInterface sets up and ASDestroyInterface forgets. */
static struct
{
	int created, demoMode, signedOn, profileLoaded, displayQuality, popups;
	char userID[AS_TEXT], ip[AS_TEXT], port[AS_TEXT], verificationIP[AS_TEXT], verificationPort[AS_TEXT];
	Ts_ASUserProfileStaticInfoEx profile;
	int16_t verificationShowProgress, deviceType;
	int32_t transPackageSize;
} g_session;

static int32_t g_lastCode;
static char g_lastMessage[256];

static void resetSession(void)
{
	memset(&g_session, 0, sizeof g_session);
	g_session.transPackageSize = 1024;
}

/* Sets the last code and its message and returns the code. */
static int32_t finish(int32_t i_code, const char *i_format, ...)
{
	va_list args;
	va_start(args, i_format);
	vsnprintf(g_lastMessage, sizeof g_lastMessage, i_format, args);
	va_end(args);
	g_lastCode = i_code;
	if (i_code != AS_OK && g_session.popups)
		fprintf(stderr, "AS popup: %s\n", g_lastMessage);
	return i_code;
}

#define REQUIRE_INTERFACE() \
	if (!g_session.created) \
		return finish(AS_NO_INTERFACE, "Interface not created")

static int isEmpty(const unsigned char *i_text)
{
	return i_text == NULL || i_text[0] == 0;
}

/* A string handed in, or "" when none came. */
static const char *textOf(const unsigned char *i_text)
{
	return i_text == NULL ? "" : (const char *)i_text;
}

/* Writes text into a fixed record field, NUL-padded. */
static void putText(char *o_field, size_t i_size, const char *i_text)
{
	size_t length = strnlen(i_text, i_size);
	memset(o_field, 0, i_size);
	memcpy(o_field, i_text, length);
}

/* Whether a fixed, NUL-padded record field holds exactly this text. */
static int fieldIs(const char *i_field, size_t i_size, const char *i_text)
{
	size_t length = strlen(i_text);
	return length <= i_size && strncmp(i_field, i_text, length) == 0 && (length == i_size || i_field[length] == 0);
}

int32_t ASCreateInterface(void)
{
	resetSession();
	g_session.created = 1;
	return finish(AS_OK, "Interface created");
}

int32_t ASDestroyInterface(void)
{
	REQUIRE_INTERFACE();
	resetSession();
	return finish(AS_OK, "Interface destroyed");
}

int32_t ASGetVersion(void)
{
	return AS_VERSION;
}

int32_t ASGetLastMessage(int32_t *o_ri_LastReturnCode, char *o_pb_LastMessage)
{
	*o_ri_LastReturnCode = g_lastCode;
	strcpy(o_pb_LastMessage, g_lastMessage);
	return AS_OK;
}

int32_t ASUserSignOn(const unsigned char *i_pb_UserID, int i_b_AllowUserIDEdit, int i_b_OnlineSignOn)
{
	const char *userID = (const char *)i_pb_UserID;
	REQUIRE_INTERFACE();
	(void)i_b_AllowUserIDEdit;
	if (isEmpty(i_pb_UserID) || strlen(userID) >= AS_TEXT)
		return finish(AS_BAD_ARGUMENT, "Missing or bad user ID");
	if (i_b_OnlineSignOn && g_session.ip[0] == 0)
		return finish(AS_NO_CONNECTION, "Connection details not set");
	if (!i_b_OnlineSignOn && !(g_session.profileLoaded && fieldIs(g_session.profile.UserID, 20, userID)))
		return finish(AS_NOT_FOUND, "No loaded user profile for %s", userID);
	strcpy(g_session.userID, userID);
	g_session.signedOn = 1;
	return finish(AS_OK, "User %s signed on %s", userID, i_b_OnlineSignOn ? "online" : "offline");
}

static int32_t requireSignedOn(void)
{
	REQUIRE_INTERFACE();
	if (!g_session.signedOn)
		return finish(AS_NOT_SIGNED_ON, "No user signed on");
	return AS_OK;
}

int32_t ASSignOffCurrentUser(void)
{
	int32_t i_ret = requireSignedOn();
	if (i_ret != AS_OK)
		return i_ret;
	g_session.signedOn = 0;
	return finish(AS_OK, "User %s signed off", g_session.userID);
}

static int32_t setConnection(char *o_ip, char *o_port, const unsigned char *i_ip, const unsigned char *i_port, const char *i_host)
{
	REQUIRE_INTERFACE();
	if (isEmpty(i_ip) || isEmpty(i_port) || strlen((const char *)i_ip) >= AS_TEXT || strlen((const char *)i_port) >= AS_TEXT)
		return finish(AS_BAD_ARGUMENT, "Missing or bad %s IP or port", i_host);
	strcpy(o_ip, (const char *)i_ip);
	strcpy(o_port, (const char *)i_port);
	return finish(AS_OK, "%s connection details set to %s:%s", i_host, o_ip, o_port);
}

static int32_t getConnection(char *o_ip, char *o_port, const char *i_ip, const char *i_port, const char *i_host)
{
	REQUIRE_INTERFACE();
	if (i_ip[0] == 0)
		return finish(AS_NO_CONNECTION, "%s connection details not set", i_host);
	strcpy(o_ip, i_ip);
	strcpy(o_port, i_port);
	return finish(AS_OK, "%s connection details are %s:%s", i_host, i_ip, i_port);
}

int32_t ASSetConnectionDetails(const unsigned char *i_pb_IP, const unsigned char *i_pb_Port)
{
	return setConnection(g_session.ip, g_session.port, i_pb_IP, i_pb_Port, "Host");
}

int32_t ASGetConnectionDetails(char *o_pb_IP, char *o_pb_Port)
{
	return getConnection(o_pb_IP, o_pb_Port, g_session.ip, g_session.port, "Host");
}

int32_t ASSetVerificationConnectionDetails(const unsigned char *i_puc_IP, const unsigned char *i_puc_Port)
{
	return setConnection(g_session.verificationIP, g_session.verificationPort, i_puc_IP, i_puc_Port, "Verification");
}

int32_t ASGetVerificationConnectionDetails(char *o_puc_IP, char *o_puc_Port)
{
	return getConnection(o_puc_IP, o_puc_Port, g_session.verificationIP, g_session.verificationPort, "Verification");
}

int32_t ASSetVerificationShowProgress(int16_t i_s_On)
{
	REQUIRE_INTERFACE();
	g_session.verificationShowProgress = i_s_On;
	return finish(AS_OK, "Verification show progress set to %d", i_s_On);
}

int32_t ASGetVerificationShowProgress(void)
{
	if (!g_session.created)
		return AS_NO_INTERFACE;
	return g_session.verificationShowProgress;
}

int32_t ASSetTransPackageSize(int16_t i_s_PackageSize)
{
	REQUIRE_INTERFACE();
	if (i_s_PackageSize <= 0)
		return finish(AS_BAD_ARGUMENT, "Bad trans package size %d", i_s_PackageSize);
	g_session.transPackageSize = i_s_PackageSize;
	return finish(AS_OK, "Trans package size set to %d", i_s_PackageSize);
}

int32_t ASGetTransPackageSize(void)
{
	if (!g_session.created)
		return AS_NO_INTERFACE;
	return g_session.transPackageSize;
}

int32_t ASSetDemoModeOn(void)
{
	REQUIRE_INTERFACE();
	g_session.demoMode = 1;
	return finish(AS_OK, "Demo mode on");
}

int32_t ASSetDemoModeOff(void)
{
	REQUIRE_INTERFACE();
	g_session.demoMode = 0;
	return finish(AS_OK, "Demo mode off");
}

int32_t ASSetFingerCaptureDevice(int16_t i_s_DeviceType)
{
	REQUIRE_INTERFACE();
	if (i_s_DeviceType < 0)
		return finish(AS_BAD_ARGUMENT, "Bad finger capture device type %d", i_s_DeviceType);
	g_session.deviceType = i_s_DeviceType;
	return finish(AS_OK, "Finger capture device type set to %d", i_s_DeviceType);
}

int32_t ASCalibrateIdentixScanner(void)
{
	REQUIRE_INTERFACE();
	return finish(AS_OK, "Identix scanner calibrated (device type %d)", g_session.deviceType);
}

int32_t ASGetDeviceFirmwareVersion(void **o_pIntPtr_FirmwareStringBuffer, int32_t *o_i_FirmwareStringBufferSize)
{
	char text[AS_TEXT];
	REQUIRE_INTERFACE();
	int length = snprintf(text, sizeof text, "Stand-in scanner firmware 1.0, device type %d", g_session.deviceType) + 1;
	*o_pIntPtr_FirmwareStringBuffer = malloc(length);
	memcpy(*o_pIntPtr_FirmwareStringBuffer, text, length);
	*o_i_FirmwareStringBufferSize = length;
	return finish(AS_OK, "%s", text);
}

int32_t ASSetDisplayQualityScoreOn(void)
{
	REQUIRE_INTERFACE();
	g_session.displayQuality = 1;
	return finish(AS_OK, "Quality score display on");
}

int32_t ASSetDisplayQualityScoreOff(void)
{
	REQUIRE_INTERFACE();
	g_session.displayQuality = 0;
	return finish(AS_OK, "Quality score display off");
}

int32_t ASUserInterfaceSwitch(int i_b_BackgroundPopupMessagesOn)
{
	REQUIRE_INTERFACE();
	g_session.popups = i_b_BackgroundPopupMessagesOn != 0;
	return finish(AS_OK, "Background popup messages %s", g_session.popups ? "on" : "off");
}

int32_t ASDestroyAllocatedMemory(void **i_pIntPtr_MemoryAddressOfBuffer)
{
	if (i_pIntPtr_MemoryAddressOfBuffer == NULL || *i_pIntPtr_MemoryAddressOfBuffer == NULL)
		return finish(AS_BAD_ARGUMENT, "No memory to release");
	free(*i_pIntPtr_MemoryAddressOfBuffer);
	*i_pIntPtr_MemoryAddressOfBuffer = NULL;
	return finish(AS_OK, "Memory released");
}

static const FingerHeader *firstFinger(const PackageHeader *i_header)
{
	return (const FingerHeader *)(i_header + 1);
}

static const FingerHeader *nextFinger(const FingerHeader *i_finger)
{
	return (const FingerHeader *)((const unsigned char *)(i_finger + 1) + i_finger->length);
}

/* The package's header when its magic is known, its size is the one handed in and its finger records end exactly there. */
static const PackageHeader *validPackage(const unsigned char *i_package, int32_t i_size)
{
	const PackageHeader *header = (const PackageHeader *)i_package;
	const FingerHeader *finger;
	int finger_index;
	if (i_package == NULL || i_size < (int32_t)sizeof(PackageHeader) || header->size != i_size
		|| (memcmp(header->magic, "ASOP", 4) != 0 && memcmp(header->magic, "ASVP", 4) != 0))
		return NULL;
	finger = firstFinger(header);
	for (finger_index = 0; finger_index < header->fingerCount; finger_index++)
	{
		if ((const unsigned char *)(finger + 1) > i_package + i_size)
			return NULL;
		finger = nextFinger(finger);
	}
	return (const unsigned char *)finger == i_package + i_size ? header : NULL;
}

#define REQUIRE_PACKAGE(header, package, size) \
	const PackageHeader *header = validPackage(package, size); \
	if (header == NULL) \
		return finish(AS_INVALID_PACKAGE, "Invalid package")

static int32_t requireCapture(const unsigned char *i_userID)
{
	int32_t i_ret = requireSignedOn();
	if (i_ret != AS_OK)
		return i_ret;
	if (isEmpty(i_userID))
		return finish(AS_BAD_ARGUMENT, "Missing user ID");
	return AS_OK;
}

/* "Scans" fingers first, first + step, ... of the header's Identifier into a new package. */
static unsigned char *capturePackage(PackageHeader *io_header, int i_first, int i_step, int i_count)
{
	char templates[AS_FINGERS][AS_TEXT];
	size_t size = sizeof(PackageHeader);
	unsigned char *package, *write;
	int finger_index;
	for (finger_index = 0; finger_index < i_count; finger_index++)
		size += sizeof(FingerHeader) + snprintf(templates[finger_index], AS_TEXT, "%.20s/%d", io_header->info.Identifier, i_first + finger_index * i_step);
	io_header->size = (int32_t)size;
	io_header->fingerCount = (uint16_t)i_count;
	package = malloc(size);
	memcpy(package, io_header, sizeof(PackageHeader));
	write = package + sizeof(PackageHeader);
	for (finger_index = 0; finger_index < i_count; finger_index++)
	{
		FingerHeader finger;
		unsigned sum = 0;
		size_t byte_index;
		finger.number = (uint16_t)(i_first + finger_index * i_step);
		finger.length = (uint16_t)strlen(templates[finger_index]);
		for (byte_index = 0; byte_index < finger.length; byte_index++)
			sum += (unsigned char)templates[finger_index][byte_index];
		finger.quality = (uint16_t)(40 + sum % 60);
		memcpy(write, &finger, sizeof finger);
		memcpy(write + sizeof finger, templates[finger_index], finger.length);
		write += sizeof finger + finger.length;
	}
	return package;
}

int32_t ASOfflineCapturePS(const unsigned char *i_pb_UserID, int32_t i_i_ExternalKey, int16_t i_s_IdentifierType, int16_t i_s_Gender,
	int16_t i_s_PopulationGroup, int16_t i_s_SearchType, const unsigned char *i_pb_ASStaticInfo, void **o_ppuc_DataPackage,
	int i_b_PreviousConvictions, uint32_t i_ui_PremiumService)
{
	PackageHeader header;
	int32_t i_ret = requireCapture(i_pb_UserID);
	if (i_ret != AS_OK)
		return i_ret;
	if (i_pb_ASStaticInfo == NULL || i_pb_ASStaticInfo[0] == 0)
		return finish(AS_BAD_ARGUMENT, "Missing identifier");
	memset(&header, 0, sizeof header);
	memcpy(header.magic, "ASOP", 4);
	putText(header.UserID, sizeof header.UserID, (const char *)i_pb_UserID);
	header.externalKey = i_i_ExternalKey;
	header.identifierType = i_s_IdentifierType;
	header.gender = i_s_Gender;
	header.populationGroup = i_s_PopulationGroup;
	header.searchType = i_s_SearchType;
	memcpy(&header.info, i_pb_ASStaticInfo, sizeof header.info);
	header.previousConvictions = i_b_PreviousConvictions;
	header.premiumService = i_ui_PremiumService;
	*o_ppuc_DataPackage = capturePackage(&header, 1, 1, AS_FINGERS);
	return finish(AS_OK, "Captured fingers 1 to 10 of %.20s (%d bytes)", header.info.Identifier, header.size);
}

int32_t ASOfflineCaptureVerification(const unsigned char *i_puc_UserID, uint32_t i_ui_ExternalKey, const unsigned char *i_puc_ReferenceNo,
	const unsigned char *i_puc_UserMachineReference, const unsigned char *i_i_IDNumber, void **o_ppuc_DataPackage)
{
	PackageHeader header;
	int32_t i_ret = requireCapture(i_puc_UserID);
	(void)i_puc_UserMachineReference;
	if (i_ret != AS_OK)
		return i_ret;
	if (isEmpty(i_i_IDNumber))
		return finish(AS_BAD_ARGUMENT, "Missing ID number");
	memset(&header, 0, sizeof header);
	memcpy(header.magic, "ASVP", 4);
	putText(header.UserID, sizeof header.UserID, (const char *)i_puc_UserID);
	header.externalKey = (int32_t)i_ui_ExternalKey;
	putText(header.info.Identifier, sizeof header.info.Identifier, (const char *)i_i_IDNumber);
	putText(header.info.BarcodeOrReference, sizeof header.info.BarcodeOrReference, textOf(i_puc_ReferenceNo));
	*o_ppuc_DataPackage = capturePackage(&header, 1, 5, 2);
	return finish(AS_OK, "Captured fingers 1 and 6 of %.20s (%d bytes)", header.info.Identifier, header.size);
}

int32_t ASValidateOfflineDataPackage(const unsigned char *i_pB_UserProfilePackage, int32_t i_i_UserProfilePackageSize)
{
	REQUIRE_INTERFACE();
	REQUIRE_PACKAGE(header, i_pB_UserProfilePackage, i_i_UserProfilePackageSize);
	return finish(AS_OK, "Package of %.20s is valid (%d bytes, %d fingers)", header->info.Identifier, header->size, header->fingerCount);
}

int32_t ASRetrieveOfflineStaticData(const unsigned char *i_pb_DataPackage, int32_t i_i_ASOfflineDataPackageSize, int16_t *o_ps_IdentifierType,
	int16_t *o_ps_Gender, int16_t *o_ps_PopulationGroup, int16_t *o_ps_SearchType, unsigned char *o_pb_ASStaticOfflineInfo)
{
	REQUIRE_INTERFACE();
	REQUIRE_PACKAGE(header, i_pb_DataPackage, i_i_ASOfflineDataPackageSize);
	*o_ps_IdentifierType = header->identifierType;
	*o_ps_Gender = header->gender;
	*o_ps_PopulationGroup = header->populationGroup;
	*o_ps_SearchType = header->searchType;
	memcpy(o_pb_ASStaticOfflineInfo, &header->info, sizeof header->info);
	return finish(AS_OK, "Static data of %.20s retrieved", header->info.Identifier);
}

int32_t ASRetrieveOfflineStaticDataAndFingerQuality(const unsigned char *i_puc_DataPackage, int32_t i_i_ASOfflineDataPackageSize,
	unsigned char *o_puc_ASStaticOfflineInfo, uint16_t *o_pApus_FingerNumber, uint16_t *o_pApus_FingerQuality)
{
	const FingerHeader *finger;
	int finger_index;
	REQUIRE_INTERFACE();
	REQUIRE_PACKAGE(header, i_puc_DataPackage, i_i_ASOfflineDataPackageSize);
	memcpy(o_puc_ASStaticOfflineInfo, &header->info, sizeof header->info);
	finger = firstFinger(header);
	for (finger_index = 0; finger_index < AS_FINGERS; finger_index++)
	{
		int present = finger_index < header->fingerCount;
		o_pApus_FingerNumber[finger_index] = present ? finger->number : 0;
		o_pApus_FingerQuality[finger_index] = present ? finger->quality : 0;
		if (present)
			finger = nextFinger(finger);
	}
	return finish(AS_OK, "Static data and %d finger qualities of %.20s retrieved", header->fingerCount, header->info.Identifier);
}

/* The SDK shows the fingers on screen; the stand-in prints a line per finger. */
static int32_t displayFingers(const unsigned char *i_package, int32_t i_size, const int16_t *i_buttons)
{
	static const char *const button_names[] = { " Pass", " Fail", " Cancel" };
	const FingerHeader *finger;
	int finger_index;
	REQUIRE_INTERFACE();
	REQUIRE_PACKAGE(header, i_package, i_size);
	finger = firstFinger(header);
	for (finger_index = 0; finger_index < header->fingerCount; finger_index++, finger = nextFinger(finger))
	{
		printf("Finger %d: %d bytes", finger->number, finger->length);
		if (g_session.displayQuality)
			printf(", quality %d", finger->quality);
		printf("\n");
	}
	if (i_buttons != NULL)
	{
		printf("Buttons:");
		for (finger_index = 0; finger_index < 3; finger_index++)
			if (i_buttons[finger_index])
				printf("%s", button_names[finger_index]);
		printf("\n");
	}
	fflush(stdout);
	return finish(AS_OK, "Displayed %d fingers of %.20s", header->fingerCount, header->info.Identifier);
}

int32_t ASDisplayOfflineFingerData(const unsigned char *i_pB_UserProfilePackage, int32_t i_i_UserProfilePackageSize)
{
	return displayFingers(i_pB_UserProfilePackage, i_i_UserProfilePackageSize, NULL);
}

int32_t ASDisplayOfflineFingerDataEx(const unsigned char *i_pb_DataPackage, int32_t i_i_ASOfflineDataPackageSize, int16_t i_s_DisplayPass,
	int16_t i_s_DisplayFail, int16_t i_s_DisplayCancel)
{
	int16_t buttons[3] = { i_s_DisplayPass, i_s_DisplayFail, i_s_DisplayCancel };
	return displayFingers(i_pb_DataPackage, i_i_ASOfflineDataPackageSize, buttons);
}

static Upload *uploadUnder(uint32_t i_hostReference)
{
	int row;
	for (row = 0; row < AS_REGISTER; row++)
		if (g_uploads[row].used && g_uploads[row].hostReference == i_hostReference)
			return &g_uploads[row];
	return NULL;
}

static const PackageHeader *uploadHeader(const Upload *i_upload)
{
	return (const PackageHeader *)i_upload->package;
}

/* The latest enrolment upload of this identifier. */
static const Upload *enrolment(const char *i_identifier)
{
	const Upload *latest = NULL;
	int row;
	for (row = 0; row < AS_REGISTER; row++)
	{
		const Upload *upload = &g_uploads[row];
		if (upload->used && memcmp(uploadHeader(upload)->magic, "ASOP", 4) == 0
			&& fieldIs(uploadHeader(upload)->info.Identifier, 20, i_identifier) && (latest == NULL || upload->sequence > latest->sequence))
			latest = upload;
	}
	return latest;
}

static int32_t requireTransmit(const unsigned char *i_package, int32_t i_size)
{
	int32_t i_ret = requireSignedOn();
	if (i_ret != AS_OK)
		return i_ret;
	if (!g_session.demoMode && g_session.ip[0] == 0)
		return finish(AS_NO_CONNECTION, "Connection details not set");
	REQUIRE_PACKAGE(header, i_package, i_size);
	(void)header;
	return AS_OK;
}

/* Sends a valid package to the host, which files it under the host reference; takes the malloc'd package over. */
static int32_t transmit(const char *i_user, uint32_t i_hostReference, uint32_t i_integratorKey, uint32_t i_publicKey, uint32_t i_verificationSearch,
	unsigned char *i_package)
{
	int32_t size = ((const PackageHeader *)i_package)->size;
	int32_t packets = (size + g_session.transPackageSize - 1) / g_session.transPackageSize;
	Upload *upload = uploadUnder(i_hostReference);
	int row;
	if (g_session.demoMode)
	{
		free(i_package);
		return finish(AS_OK, "Checked %d bytes in %d packets in demo mode; nothing filed", size, packets);
	}
	for (row = 0; upload == NULL && row < AS_REGISTER; row++)
		if (!g_uploads[row].used)
			upload = &g_uploads[row];
	if (upload == NULL)
	{
		free(i_package);
		return finish(AS_BAD_ARGUMENT, "Host register full");
	}
	free(upload->package);
	upload->used = 1;
	upload->hostReference = i_hostReference;
	upload->integratorKey = i_integratorKey;
	upload->publicKey = i_publicKey;
	upload->verificationSearch = i_verificationSearch;
	putText(upload->user, sizeof upload->user - 1, i_user);
	upload->sequence = ++g_uploadSequence;
	upload->time = time(NULL);
	upload->package = i_package;
	return finish(AS_OK, "Transmitted %d bytes in %d packets under host reference %u", size, packets, i_hostReference);
}

int32_t ASTransmitOfflineDataPackage(uint32_t i_ui_UploadRequestReference, uint32_t i_ui_IntegratorKey, const unsigned char *i_pB_UserProfilePackage,
	int32_t i_i_UserProfilePackageSize)
{
	unsigned char *copy;
	int32_t i_ret = requireTransmit(i_pB_UserProfilePackage, i_i_UserProfilePackageSize);
	if (i_ret != AS_OK)
		return i_ret;
	copy = malloc(i_i_UserProfilePackageSize);
	memcpy(copy, i_pB_UserProfilePackage, i_i_UserProfilePackageSize);
	return transmit(g_session.userID, i_ui_UploadRequestReference, i_ui_IntegratorKey, 0, 0, copy);
}

int32_t ASUpdateAndTransmitExtOfflineDataPackagePS(const unsigned char *i_puc_SubUser, uint32_t i_ui_UploadRequestReference, uint32_t i_ui_IntegratorKey,
	uint32_t i_ui_PublicKey, const unsigned char *i_pB_DataPackage, int32_t i_i_ASOfflineDataPackageSize, int16_t i_s_IdentifierType,
	int16_t i_s_Gender, int16_t i_s_PopulationGroup, int16_t i_s_SearchType, const unsigned char *i_pB_ASStaticInfo, int i_b_PreviousConvictions,
	uint32_t i_ui_PremiumService, uint32_t i_ui_VerificationSearch)
{
	PackageHeader *header;
	unsigned char *copy;
	int32_t i_ret = requireTransmit(i_pB_DataPackage, i_i_ASOfflineDataPackageSize);
	if (i_ret != AS_OK)
		return i_ret;
	copy = malloc(i_i_ASOfflineDataPackageSize);
	memcpy(copy, i_pB_DataPackage, i_i_ASOfflineDataPackageSize);
	header = (PackageHeader *)copy;
	header->identifierType = i_s_IdentifierType;
	header->gender = i_s_Gender;
	header->populationGroup = i_s_PopulationGroup;
	header->searchType = i_s_SearchType;
	if (i_pB_ASStaticInfo != NULL)
		memcpy(&header->info, i_pB_ASStaticInfo, sizeof header->info);
	header->previousConvictions = i_b_PreviousConvictions;
	header->premiumService = i_ui_PremiumService;
	return transmit(isEmpty(i_puc_SubUser) ? g_session.userID : (const char *)i_puc_SubUser, i_ui_UploadRequestReference, i_ui_IntegratorKey,
		i_ui_PublicKey, i_ui_VerificationSearch, copy);
}

int32_t ASUpdateAndTransmitOfflineDataPackagePS(uint32_t i_ui_UploadRequestReference, uint32_t i_ui_IntegratorKey, uint32_t i_ui_PublicKey,
	const unsigned char *i_pB_DataPackage, int32_t i_i_ASOfflineDataPackageSize, int16_t i_s_IdentifierType, int16_t i_s_Gender,
	int16_t i_s_PopulationGroup, int16_t i_s_SearchType, const unsigned char *i_pB_ASStaticInfo, int i_b_PreviousConvictions,
	uint32_t i_ui_PremiumService, uint32_t i_ui_VerificationSearch)
{
	return ASUpdateAndTransmitExtOfflineDataPackagePS(NULL, i_ui_UploadRequestReference, i_ui_IntegratorKey, i_ui_PublicKey, i_pB_DataPackage,
		i_i_ASOfflineDataPackageSize, i_s_IdentifierType, i_s_Gender, i_s_PopulationGroup, i_s_SearchType, i_pB_ASStaticInfo,
		i_b_PreviousConvictions, i_ui_PremiumService, i_ui_VerificationSearch);
}

int32_t ASRequestResult(int i_b_ShowProgress, const unsigned char *i_pb_Identifier, int32_t i_i_ASHostReference)
{
	const Upload *upload = uploadUnder((uint32_t)i_i_ASHostReference);
	const char *identifier = textOf(i_pb_Identifier);
	REQUIRE_INTERFACE();
	(void)i_b_ShowProgress;
	if (upload == NULL || !fieldIs(uploadHeader(upload)->info.Identifier, 20, identifier))
		return finish(AS_NOT_FOUND, "No upload of %s under host reference %d", identifier, i_i_ASHostReference);
	return finish(AS_OK, "Result for %s under host reference %d: %.50s %.50s", identifier, i_i_ASHostReference,
		uploadHeader(upload)->info.FirstNames, uploadHeader(upload)->info.Surname);
}

static void putInt32(char *o_field, int32_t i_value)
{
	memcpy(o_field, &i_value, sizeof i_value);
}

int32_t ASDownloadUserProfilePackage(const unsigned char *i_pb_UserID, void **o_pIntPtr_UserProfilePackage, int32_t *o_rI_UserProfilePackageSize,
	int i_b_ShowProgressScreen)
{
	const char *userID = textOf(i_pb_UserID);
	const Upload *upload = enrolment(userID);
	ProfilePackage *package;
	struct tm enrolled;
	REQUIRE_INTERFACE();
	(void)i_b_ShowProgressScreen;
	if (g_session.ip[0] == 0)
		return finish(AS_NO_CONNECTION, "Connection details not set");
	if (upload == NULL)
		return finish(AS_NOT_FOUND, "%s is not enrolled", userID);
	localtime_r(&upload->time, &enrolled);
	package = calloc(1, sizeof *package);
	memcpy(package->magic, "ASUP", 4);
	package->size = sizeof *package;
	putText(package->profile.UserID, sizeof package->profile.UserID, userID);
	memcpy(package->profile.Name, uploadHeader(upload)->info.FirstNames, sizeof package->profile.Name);
	memcpy(package->profile.Surname, uploadHeader(upload)->info.Surname, sizeof package->profile.Surname);
	putInt32(package->profile.UserReference, (int32_t)upload->hostReference);
	putInt32(package->profile.InstitutionReference, (int32_t)upload->integratorKey);
	putInt32(package->profile.UserSecurityLevel, 1);
	putInt32(package->profile.EnrollDate, (enrolled.tm_year + 1900) * 10000 + (enrolled.tm_mon + 1) * 100 + enrolled.tm_mday);
	putInt32(package->profile.EnrollTime, enrolled.tm_hour * 10000 + enrolled.tm_min * 100 + enrolled.tm_sec);
	package->profile.NumberOfFingersAvailable = (unsigned char)uploadHeader(upload)->fingerCount;
	*o_pIntPtr_UserProfilePackage = package;
	*o_rI_UserProfilePackageSize = package->size;
	return finish(AS_OK, "User profile of %s downloaded (%d bytes)", userID, package->size);
}

#define REQUIRE_PROFILE(package, bytes, length) \
	const ProfilePackage *package = (const ProfilePackage *)(bytes); \
	if (package == NULL || (length) != (int32_t)sizeof *package || package->size != (length) || memcmp(package->magic, "ASUP", 4) != 0) \
		return finish(AS_INVALID_PACKAGE, "Invalid user profile package")

int32_t ASLoadUserProfilePackage(const unsigned char *i_pB_UserProfilePackage, int32_t i_i_UserProfilePackageSize)
{
	REQUIRE_INTERFACE();
	REQUIRE_PROFILE(package, i_pB_UserProfilePackage, i_i_UserProfilePackageSize);
	g_session.profile = package->profile;
	g_session.profileLoaded = 1;
	return finish(AS_OK, "User profile of %.20s loaded", package->profile.UserID);
}

static int32_t retrieveProfile(const unsigned char *i_package, int32_t i_size, unsigned char *o_staticData, size_t i_bytes)
{
	REQUIRE_INTERFACE();
	REQUIRE_PROFILE(package, i_package, i_size);
	memcpy(o_staticData, &package->profile, i_bytes);
	return finish(AS_OK, "User profile static data of %.20s retrieved", package->profile.UserID);
}

int32_t ASRetrieveUserProfilePackageStaticData(const unsigned char *i_pB_UserProfilePackage, int32_t i_i_UserProfilePackageSize,
	unsigned char *o_pB_ASUserProfilePackageStaticData)
{
	return retrieveProfile(i_pB_UserProfilePackage, i_i_UserProfilePackageSize, o_pB_ASUserProfilePackageStaticData, 60);
}

int32_t ASRetrieveUserProfilePackageStaticDataEx(const unsigned char *i_pb_UserProfilePackage, int32_t i_i_UserProfilePackageSize,
	unsigned char *o_pb_ASUserProfilePackageStaticData)
{
	return retrieveProfile(i_pb_UserProfilePackage, i_i_UserProfilePackageSize, o_pb_ASUserProfilePackageStaticData,
		sizeof(Ts_ASUserProfileStaticInfoEx));
}

typedef struct
{
	const unsigned char *bytes;
	uint32_t number, length;
} Finger;

static int32_t requireVerification(const unsigned char *i_userID, const unsigned char *i_idNumber)
{
	REQUIRE_INTERFACE();
	if (g_session.verificationIP[0] == 0)
		return finish(AS_NO_CONNECTION, "Verification connection details not set");
	if (isEmpty(i_userID) || isEmpty(i_idNumber))
		return finish(AS_BAD_ARGUMENT, "Missing user ID or ID number");
	return AS_OK;
}

/* Starts a verdict on the ID number: the names of its enrolment, the time now and the host reference. */
static const Upload *lookUp(Verdict *o_verdict, const unsigned char *i_idNumber, int32_t i_hostReference)
{
	const Upload *enrolled = enrolment((const char *)i_idNumber);
	time_t now = time(NULL);
	struct tm local;
	memset(o_verdict, 0, sizeof *o_verdict);
	o_verdict->hostReference = (uint32_t)i_hostReference;
	snprintf(o_verdict->idNumber, sizeof o_verdict->idNumber, "%s", (const char *)i_idNumber);
	if (enrolled != NULL)
	{
		snprintf(o_verdict->firstNames, sizeof o_verdict->firstNames, "%.50s", uploadHeader(enrolled)->info.FirstNames);
		snprintf(o_verdict->surname, sizeof o_verdict->surname, "%.50s", uploadHeader(enrolled)->info.Surname);
	}
	localtime_r(&now, &local);
	strftime(o_verdict->dateTime, sizeof o_verdict->dateTime, "%Y-%m-%d %H:%M:%S", &local);
	snprintf(o_verdict->verificationReference, sizeof o_verdict->verificationReference, "%d", i_hostReference);
	return enrolled;
}

static void judge(Verdict *io_verdict, const char *i_responseCode, const char *i_status, const char *i_message)
{
	snprintf(io_verdict->responseCode, sizeof io_verdict->responseCode, "%s", i_responseCode);
	snprintf(io_verdict->status, sizeof io_verdict->status, "%s", i_status);
	snprintf(io_verdict->responseMessage, sizeof io_verdict->responseMessage, i_message, io_verdict->idNumber);
}

#define PUT(record, field, text) putText((record)->field, sizeof (record)->field, text)

/* The verdict's fields that every result record has. */
#define PUT_VERDICT(record, verdict, dateTimeField) \
	PUT(record, FirstNames, (verdict)->firstNames); \
	PUT(record, Surname, (verdict)->surname); \
	PUT(record, ResponseCode, (verdict)->responseCode); \
	PUT(record, ResponseMessage, (verdict)->responseMessage); \
	PUT(record, Status, (verdict)->status); \
	PUT(record, dateTimeField, (verdict)->dateTime); \
	PUT(record, VerificationReference, (verdict)->verificationReference)

/* Copies the verdict's portrait into the caller's buffer, writes its size and returns where it now is. */
static unsigned char *putPortrait(char *o_sizeField, size_t i_fieldSize, unsigned char *o_portrait, const Verdict *i_verdict)
{
	char size[16];
	snprintf(size, sizeof size, "%u", i_verdict->portraitSize);
	putText(o_sizeField, i_fieldSize, size);
	if (i_verdict->portrait == NULL || o_portrait == NULL)
		return NULL;
	memcpy(o_portrait, i_verdict->portrait, i_verdict->portraitSize);
	return o_portrait;
}

#define PUT_FINGERPRINT_RESULT(record, verdict, dateTimeField, portrait) \
	PUT_VERDICT(record, verdict, dateTimeField); \
	(record)->Portrait = putPortrait((record)->PortraitSize, sizeof (record)->PortraitSize, portrait, verdict)

int32_t ASIDVerification(const unsigned char *i_puc_UserID, uint32_t i_i_IntegratorsKey, const unsigned char *i_puc_UserMachineReference,
	const unsigned char *i_puc_IDNumber, const unsigned char *i_puc_Portrait, uint32_t i_ui_PortraitSize, int32_t i_i_ApplicationCode,
	const unsigned char *i_puc_ReferenceNo, int32_t i_i_ASHostReference, unsigned char *o_puc_ASDIAStaticIDInfoResult)
{
	Ts_ASStaticIDVerificationInfoResult *result = (Ts_ASStaticIDVerificationInfoResult *)o_puc_ASDIAStaticIDInfoResult;
	Verdict verdict;
	int found;
	int32_t i_ret = requireVerification(i_puc_UserID, i_puc_IDNumber);
	(void)i_i_IntegratorsKey, (void)i_puc_UserMachineReference, (void)i_puc_Portrait, (void)i_ui_PortraitSize, (void)i_i_ApplicationCode;
	if (i_ret != AS_OK)
		return i_ret;
	found = lookUp(&verdict, i_puc_IDNumber, i_i_ASHostReference) != NULL;
	if (found)
		judge(&verdict, "0", "FOUND", "ID number %s found");
	else
		judge(&verdict, "5", "NOT FOUND", "ID number %s not found");
	memset(result, 0, sizeof *result);
	PUT_VERDICT(result, &verdict, ResultDateTime);
	PUT(result, Reference, textOf(i_puc_ReferenceNo));
	return finish(found ? AS_OK : AS_NOT_FOUND, "%s", verdict.responseMessage);
}

static int fingerMatches(const PackageHeader *i_enrolled, const Finger *i_finger)
{
	const FingerHeader *finger = firstFinger(i_enrolled);
	int finger_index;
	for (finger_index = 0; finger_index < i_enrolled->fingerCount; finger_index++, finger = nextFinger(finger))
		if (finger->number == i_finger->number)
			return finger->length == i_finger->length && memcmp(finger + 1, i_finger->bytes, finger->length) == 0;
	return 0;
}

static int packageFingers(const PackageHeader *i_header, Finger *o_fingers)
{
	const FingerHeader *finger = firstFinger(i_header);
	int finger_index;
	for (finger_index = 0; finger_index < i_header->fingerCount && finger_index < AS_FINGERS; finger_index++, finger = nextFinger(finger))
	{
		o_fingers[finger_index].bytes = (const unsigned char *)(finger + 1);
		o_fingers[finger_index].number = finger->number;
		o_fingers[finger_index].length = finger->length;
	}
	return finger_index;
}

/* Compares the fingers with the enrolment of the ID number and keeps the verdict under the host reference. */
static int32_t verifyFingers(Verdict *o_verdict, const unsigned char *i_idNumber, int32_t i_hostReference, const Finger *i_fingers, int i_count,
	const unsigned char *i_portrait, uint32_t i_portraitSize)
{
	const Upload *enrolled = lookUp(o_verdict, i_idNumber, i_hostReference);
	Verdict *kept = NULL;
	int matches = 0, finger_index, row;
	for (finger_index = 0; enrolled != NULL && finger_index < i_count; finger_index++)
		matches += fingerMatches(uploadHeader(enrolled), &i_fingers[finger_index]);
	if (enrolled == NULL)
		judge(o_verdict, "5", "NOT FOUND", "ID number %s is not enrolled");
	else if (matches == i_count)
		judge(o_verdict, "0", "MATCH", "Fingerprints match ID number %s");
	else
		judge(o_verdict, "1", "NO MATCH", "Fingerprints do not match ID number %s");
	if (i_portrait != NULL && i_portraitSize > 0)
	{
		o_verdict->portrait = (unsigned char *)i_portrait;
		o_verdict->portraitSize = i_portraitSize;
	}
	for (row = 0; row < AS_REGISTER; row++)
		if (g_results[row].used && g_results[row].hostReference == o_verdict->hostReference && strcmp(g_results[row].idNumber, o_verdict->idNumber) == 0)
			kept = &g_results[row];
	for (row = 0; kept == NULL && row < AS_REGISTER; row++)
		if (!g_results[row].used)
			kept = &g_results[row];
	if (kept == NULL)
		return finish(AS_BAD_ARGUMENT, "Verification results full");
	free(kept->portrait);
	*kept = *o_verdict;
	kept->used = 1;
	if (o_verdict->portrait != NULL)
	{
		kept->portrait = malloc(o_verdict->portraitSize);
		memcpy(kept->portrait, o_verdict->portrait, o_verdict->portraitSize);
	}
	return finish(enrolled != NULL ? AS_OK : AS_NOT_FOUND, "%s", o_verdict->responseMessage);
}

int32_t DN_ASFingerprintVerification(const unsigned char *i_puc_UserID, uint32_t i_i_IntegratorsKey, const unsigned char *i_puc_UserMachineReference,
	const unsigned char *i_i_IDNumber, const unsigned char *i_puc_Portrait, uint32_t i_ui_PortraitSize, int32_t i_i_ApplicationCode,
	const unsigned char *i_puc_ReferenceNo, int32_t i_i_ASHostReference, const unsigned char *i_puc_Finger1, uint32_t i_ui_Finger1Nr,
	uint32_t i_ui_Finger1Size, const unsigned char *i_puc_Finger2, uint32_t i_ui_Finger2Nr, uint32_t i_ui_Finger2Size,
	unsigned char *o_puc_ASDIAStaticDHAInfoResult, unsigned char *o_puc_Portrait)
{
	Ts_ASStaticFingerprintResponse *result = (Ts_ASStaticFingerprintResponse *)o_puc_ASDIAStaticDHAInfoResult;
	Finger fingers[2] = { { i_puc_Finger1, i_ui_Finger1Nr, i_ui_Finger1Size }, { i_puc_Finger2, i_ui_Finger2Nr, i_ui_Finger2Size } };
	Verdict verdict;
	int32_t i_ret = requireVerification(i_puc_UserID, i_i_IDNumber);
	(void)i_i_IntegratorsKey, (void)i_puc_UserMachineReference, (void)i_i_ApplicationCode, (void)i_puc_ReferenceNo;
	if (i_ret != AS_OK)
		return i_ret;
	if (i_puc_Finger1 == NULL || i_ui_Finger1Size == 0 || i_puc_Finger2 == NULL || i_ui_Finger2Size == 0)
		return finish(AS_BAD_ARGUMENT, "Missing finger");
	i_ret = verifyFingers(&verdict, i_i_IDNumber, i_i_ASHostReference, fingers, 2, i_puc_Portrait, i_ui_PortraitSize);
	memset(result, 0, sizeof *result);
	PUT_FINGERPRINT_RESULT(result, &verdict, ResultDateTime, o_puc_Portrait);
	return i_ret;
}

int32_t DN_ASFingerprintVerificationFromPackage(const unsigned char *i_puc_UserID, uint32_t i_i_IntegratorsKey,
	const unsigned char *i_puc_UserMachineReference, const unsigned char *i_i_IDNumber, const unsigned char *i_puc_Portrait,
	uint32_t i_ui_PortraitSize, int32_t i_i_ApplicationCode, const unsigned char *i_puc_ReferenceNo, int32_t i_i_ASHostReference,
	const unsigned char *i_puc_DataPackage, int32_t i_i_ASOfflineDataPackageSize, unsigned char *o_puc_AStaticFingerprintInfoResult,
	unsigned char *o_puc_Portrait)
{
	Ts_ASStaticFingerprintResponse *result = (Ts_ASStaticFingerprintResponse *)o_puc_AStaticFingerprintInfoResult;
	Finger fingers[AS_FINGERS];
	Verdict verdict;
	int32_t i_ret = requireVerification(i_puc_UserID, i_i_IDNumber);
	(void)i_i_IntegratorsKey, (void)i_puc_UserMachineReference, (void)i_i_ApplicationCode, (void)i_puc_ReferenceNo;
	if (i_ret != AS_OK)
		return i_ret;
	REQUIRE_PACKAGE(header, i_puc_DataPackage, i_i_ASOfflineDataPackageSize);
	i_ret = verifyFingers(&verdict, i_i_IDNumber, i_i_ASHostReference, fingers, packageFingers(header, fingers), i_puc_Portrait, i_ui_PortraitSize);
	memset(result, 0, sizeof *result);
	PUT_FINGERPRINT_RESULT(result, &verdict, ResultDateTime, o_puc_Portrait);
	return i_ret;
}

int32_t DN_ASFingerprintVerificationByReference(const unsigned char *i_puc_UserID, uint32_t i_i_IntegratorsKey,
	const unsigned char *i_puc_UserMachineReference, const unsigned char *i_i_IDNumber, const unsigned char *i_puc_Portrait,
	uint32_t i_ui_PortraitSize, int32_t i_i_ApplicationCode, const unsigned char *i_puc_ReferenceNo, int32_t i_i_ASHostReference,
	unsigned char *o_puc_ASDIAStaticDHAInfoResultByRef, unsigned char *o_puc_Portrait)
{
	Ts_ASStaticFingerprintResponseByRef *result = (Ts_ASStaticFingerprintResponseByRef *)o_puc_ASDIAStaticDHAInfoResultByRef;
	const Upload *upload = uploadUnder((uint32_t)i_i_ASHostReference);
	Finger fingers[AS_FINGERS];
	Verdict verdict;
	int32_t i_ret = requireVerification(i_puc_UserID, i_i_IDNumber);
	(void)i_i_IntegratorsKey, (void)i_puc_UserMachineReference, (void)i_i_ApplicationCode;
	if (i_ret != AS_OK)
		return i_ret;
	if (upload == NULL)
		return finish(AS_NOT_FOUND, "No upload under host reference %d", i_i_ASHostReference);
	i_ret = verifyFingers(&verdict, i_i_IDNumber, i_i_ASHostReference, fingers, packageFingers(uploadHeader(upload), fingers), i_puc_Portrait,
		i_ui_PortraitSize);
	memset(result, 0, sizeof *result);
	PUT_FINGERPRINT_RESULT(result, &verdict, ResultDateTime, o_puc_Portrait);
	PUT(result, IDNumber, verdict.idNumber);
	PUT(result, Reference, textOf(i_puc_ReferenceNo));
	return i_ret;
}

int32_t DN_ASVerificationResultByAfisReference(uint32_t i_ui_ASHostReference, const unsigned char *i_puc_IDNumber,
	unsigned char *o_puc_ASResultRetrieveByASRefResponse, unsigned char *o_puc_Portrait)
{
	Ts_ASResultRetrieveByASRefResponse *result = (Ts_ASResultRetrieveByASRefResponse *)o_puc_ASResultRetrieveByASRefResponse;
	const char *idNumber = textOf(i_puc_IDNumber);
	int row;
	REQUIRE_INTERFACE();
	for (row = 0; row < AS_REGISTER; row++)
	{
		const Verdict *kept = &g_results[row];
		if (kept->used && kept->hostReference == i_ui_ASHostReference && strcmp(kept->idNumber, idNumber) == 0)
		{
			memset(result, 0, sizeof *result);
			PUT_FINGERPRINT_RESULT(result, kept, ResultsDateTime, o_puc_Portrait);
			return finish(AS_OK, "Result of %s under host reference %u: %s", idNumber, i_ui_ASHostReference, kept->status);
		}
	}
	return finish(AS_NOT_FOUND, "No result of %s under host reference %u", idNumber, i_ui_ASHostReference);
}
