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

int32_t ASSignOffCurrentUser(void)
{
	REQUIRE_INTERFACE();
	if (!g_session.signedOn)
		return finish(AS_NOT_SIGNED_ON, "No user signed on");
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
