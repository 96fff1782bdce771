/*
 * Tags each kind of request with an integer. The first block counts up from 0 implicitly, and
 * later groups sit in explicitly numbered ranges in the 7000s, 8000s and 9000s, plus 10000. Some
 * names share a value with another name, so names and numbers do not map one to one.
 */
namespace NpAuth
{
	public enum NPRequestTypeTag
	{
		/// <summary>
		/// Implicit values start here: this member is 0, the next is 1, and so on through
		/// NPRequestTypeValidatePolicy at 42. Inserting or reordering a member in this block
		/// renumbers every later member of the block.
		/// </summary>
		NPRequestTypeLoginWithNX,
		NPRequestTypeGetTerms,
		NPRequestTypeAgreeTerms,
		NPRequestTypeLogout,
		NPRequestTypeUnregisterSVC,
		NPRequestTypeGetUserInfo,
		NPRequestTypeCreateNPToken,
		NPRequestTypeEditUserInfo,
		NPRequestTypeRegisterPush,
		NPRequestTypeUnregisterPush,
		NPRequestTypeGetSvcInfo,
		NPRequestTypeEncryptForJoinNXKWithGPlus,
		NPRequestTypeEncryptForNXKRealNameAuthentication,
		NPRequestTypeGetFriends,
		NPRequestTypeGetBannerList,
		NPRequestTypeGetCyletixSN,
		NPRequestTypeGetInitData,
		NPRequestTypePutCouponPin,
		NPRequestTypeIncrBannerClickCount,
		NPRequestTypeGetSvcInfoForCS,
		NPRequestTypeRecoverUser,
		NPRequestTypeCheckEmailAccountRegistered,
		NPRequestTypeEmailAccountSignUp,
		NPRequestTypeEmailAccountResetPassword,
		NPRequestTypeGetClientID,
		NPRequestTypeGetPlateInfo,
		NPRequestTypeGetTermsList,
		NPRequestTypeGetGameInfo,
		NPRequestTypeGetNPSNs,
		NPRequestTypeGetTokenList,
		NPRequestTypeGameServiceScreen,
		NPRequestTypeSaveTermsOfAgree,
		NPRequestTypeGetCountry,
		NPRequestTypeGetEmailUserInfo,
		NPRequestTypeCreateMGToken,
		NPRequestTypeValidateMGToken,
		NPRequestTypeGetMigrationInfo,
		NPRequestTypeMigration,
		NPRequestTypeEnterToy,
		NPRequestTypeOnPush,
		NPRequestTypeOffPush,
		NPRequestTypeGetPolicy,
		NPRequestTypeValidatePolicy,
		/// <summary>
		/// Explicit numbering starts here at 7000. Members from this point keep their written
		/// values whatever changes in the implicit block above.
		/// </summary>
		NPRequestTypeSNSConnect = 7000,
		NPRequestTypeSNSConnectWithFacebook = 7001,
		NPRequestTypeSNSConnectWithTwitter = 7002,
		NPRequestTypeSNSConnectWithGPlus = 7003,
		NPRequestTypeSNSDisconnect = 7050,
		NPRequestTypeSNSDisconnectWithFacebook = 7051,
		NPRequestTypeSNSDisconnectWithTwitter = 7052,
		NPRequestTypeSNSDisconnectWithGPlus = 7053,
		NPRequestTypeSNSGetUserInfoWithFacebook = 7100,
		NPRequestTypeSNSGetUserInfoWithTwitter = 7101,
		NPRequestTypeSNSGetUserInfoWithGPlus = 7102,
		NPRequestTypeGetSnsConnectionStatus = 7200,
		NPRequestTypePostFacebook = 7300,
		NPRequestTypePostImageFacebook = 7301,
		NPRequestTypePostGooglePlus = 7302,
		NPRequestTypePostImageGooglePlus = 7303,
		NPRequestTypeFetchDeferredAppLink = 7400,
		NPRequestTypeDataBackup = 7500,
		NPRequestTypeDataRestore = 7501,
		NPRequestTypePlateButtonClick = 7600,
		/// <summary>
		/// These four reuse values already taken above. PostFacebook equals
		/// NPRequestTypeSNSGetUserInfoWithFacebook (7100), and PostGooglePlus equals
		/// NPRequestTypeGetSnsConnectionStatus (7200). A switch therefore cannot list both names of
		/// such a pair, and converting 7100 back to a name may yield either one.
		/// </summary>
		PostFacebook = 7100,
		PostImageFacebook = 7101,
		PostGooglePlus = 7200,
		PostImageGooglePlus = 7201,
		/// <summary>
		/// The 8000s hold a contiguous run from 8002 to 8007 with no implicit gaps, so each member
		/// here is one more than the member before it.
		/// </summary>
		LoadAchievementData = 8002,
		IncrementAchievementImmediate = 8003,
		UnlockAchievementImmediate = 8004,
		SetStepsAchievementImmediate = 8005,
		SubmitScoreImmediate = 8006,
		LoadCurrentPlayerScore = 8007,
		/// <summary>
		/// The login requests start at 9000 and then jump to 9991–9999. 9994 is skipped, so no
		/// member has that value.
		/// </summary>
		NPRequestTypeLogin = 9000,
		NPRequestTypeLoginWithNaver = 9991,
		NPRequestTypeLoginWithTwitter = 9992,
		NPRequestTypeLoginWithEmail = 9993,
		NPRequestTypeLoginWithNaverChannel = 9995,
		NPRequestTypeLoginWithKakao = 9996,
		NPRequestTypeLoginWithGPlus = 9997,
		NPRequestTypeLoginWithFB = 9998,
		NPRequestTypeLoginWithGuest = 9999,
		/// <summary>
		/// The highest value in the enum, 10000.
		/// </summary>
		NPRequestTypeGetLoginType = 10000
	}
}
