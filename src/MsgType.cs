/*
 * Message kinds numbered from 1, ShieldDestroy through AICollect.
 */
using UnityEngine;


public enum MsgType { ShieldDestroy = 1, Eliminate, EliminateContinue, GhostWarn, AICollect };
