/*
 * UI identifiers, numbered implicitly from 0 in declaration order.
 */
using UnityEngine;

public enum UIType
{
	UIBalance,
	UIExist,
	UIFreeDeath,
	UIGame,
	UIHint,
    UIMain,
    UILoading,
    UIRole,
    UIDeath,
    UIVoiceHint,
    UIHelp,
    UIRoleHint,
    UIShop
}
