/*
 * Wraps the native muc.dll phone-control library with static C# members. It declares the cdecl
 * entry points, the callback signatures the library calls back through, and one wrapper per
 * command that always passes the same control id. Most wrappers first read the shared IS_CONNECTED
 * flag and return without touching native code when it is false; otherwise they forward their
 * arguments and usually discard the native return value. MUCBinding builds a logging handler for
 * every callback field, stores it in that static field, and then hands each stored delegate to its
 * set_cb_ registration function. Cmd_message_send also reads and updates the shared SMS sending
 * status and writes an outgoing entry through the call-log service.
 */
using System;
using System.IO;
using System.Runtime.InteropServices;
using System.Text;
using System.Windows;
using CALSAFEN.Client.Libs.Common;
using CALSAFEN.Client.Libs.Models;
using CALSAFEN.Client.Libs.Util;
using CALSAFEN.Client.UI.Common;

namespace CALSAFEN.Client.UI.UC
{
    /// <summary>
    /// Has no instance members, so the control id, the connection flag and the registered callback
    /// delegates are process-wide and shared by every caller of this class.
    /// </summary>
    public class MUC
    {
        #region CONSTURCT
        //현재 컨트롤 ID
        private const int _currentID = 0;

        /// <summary>
        /// Read as a gate by most command wrappers: when it is false, void wrappers return at once,
        /// string wrappers return String.Empty and Cmd_Get_Record_State returns 0. The methods in
        /// this class only read it, so callers are responsible for setting it. Cmd_logging,
        /// Initialize, the QueryAlive methods, Register, Unregister, Cmd_Finalize, Cmd_get_version
        /// and Cmd_get_controlID do not consult it, so they can run before the flag becomes true.
        /// </summary>
        public static bool IS_CONNECTED { get; set; }

        private static String _recordingPhoneNumber = String.Empty;
        #endregion

        #region EVENT RETURN
        /// <summary>
        /// Every delegate type in this region carries the Cdecl UnmanagedFunctionPointer attribute,
        /// so the function pointer the marshaler builds from it uses the same calling convention as
        /// the DllImport declarations below. String parameters use the default ANSI marshaling, so
        /// each incoming C string is converted into a new managed string for the duration of the
        /// call. Each type returns Int32, and every handler MUCBinding installs returns its ctrlid
        /// argument.
        /// </summary>
        [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
        public delegate Int32 event_event_message_r(Int32 ctrlid, String str_msg, String dial_str, String sms_id, Int32 ret_code);

        /// <summary>
        /// cmd and subcmd arrive as plain integers; nothing in this class maps them to command
        /// names, and the handler installed for this type logs only the control id.
        /// </summary>
        [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
        public delegate Int32 event_event_send_timeout_r(Int32 ctrlid, Int32 cmd, Int32 subcmd);

        [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
        public delegate Int32 event_event_timeout_r(Int32 ctrlid, Int32 ret_code);

        [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
        public delegate Int32 event_initialize_r(Int32 ctrlid, Int32 ret_code);

        /// <summary>
        /// Shares its (ctrlid, session_id, dial_str) shape with the busy, dialing, earlymedia,
        /// disconnect, hold and talk notifications, so the handlers for these types differ only in
        /// the text they log.
        /// </summary>
        [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
        public delegate Int32 event_notify_2nd_receive_r(Int32 ctrlid, Int32 session_id, String dial_str);

        /// <summary>
        /// The only notification here that carries two dial strings; the installed handler logs
        /// neither of them.
        /// </summary>
        [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
        public delegate Int32 event_notify_3way_r(Int32 ctrlid, String dial_str1, String dial_str2);

        [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
        public delegate Int32 event_notify_busy_r(Int32 ctrlid, Int32 session_id, String dial_str);

        /// <summary>
        /// start_time and end_time arrive as unsigned 32-bit integers, and in_out_state and
        /// connect_yn as plain integers. The installed handler neither converts nor stores any of
        /// them, so no CallLog row is written from this callback, unlike the outgoing-SMS path in
        /// Cmd_message_send.
        /// </summary>
        [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
        public delegate Int32 event_notify_calllog_r(Int32 ctrlid, String local_dial, String remote_dial, String display_name, Int32 in_out_state, Int32 connect_yn, UInt32 start_time, UInt32 end_time);

        [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
        public delegate Int32 event_notify_callreg_r(Int32 ctrlid);

        [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
        public delegate Int32 event_notify_callunreg_r(Int32 ctrlid);

        /// <summary>
        /// cfa_mode arrives here as a string, whereas the get and set CFA response types further
        /// down carry the mode as an integer value together with a string.
        /// </summary>
        [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
        public delegate Int32 event_notify_cfa_r(Int32 ctrlid, String cfa_mode, String cfa_number);

        [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
        public delegate Int32 event_notify_dialing_r(Int32 ctrlid, Int32 sessio_id, String dial_str);

        [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
        public delegate Int32 event_notify_disconnect_r(Int32 ctrlid, Int32 session_id, String dial_str);

        [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
        public delegate Int32 event_notify_dnd_r(Int32 ctrlid, String dnd_mode);

        [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
        public delegate Int32 event_notify_earlymedia_r(Int32 ctrlid, Int32 session_id, String dial_str);

        [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
        public delegate Int32 event_notify_idle_r(Int32 ctrlid);

        [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
        public delegate Int32 event_notify_ip_duplicate_r(Int32 ctrlid);

        [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
        public delegate Int32 event_notify_lhold_r(Int32 ctrlid, Int32 session_id, String dial_str);

        [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
        public delegate Int32 event_notify_msg_error_r(Int32 ctrlid, String dial_str, String sms_msg);

        [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
        public delegate Int32 event_notify_msg_ok_r(Int32 ctrlid, String dial_str, String sms_msg);

        [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
        public delegate Int32 event_notify_mute_r(Int32 ctrlid);

        [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
        public delegate Int32 event_notify_mwi_r(Int32 ctrlid);

        [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
        public delegate Int32 event_notify_offhook_r(Int32 ctrlid);

        [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
        public delegate Int32 event_notify_onhook_r(Int32 ctrlid);

        /// <summary>
        /// Carries only a session id, while the recording-complete type that follows carries a
        /// result code, line id, dial string, file name and message.
        /// </summary>
        [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
        public delegate Int32 event_notify_recording_abort_r(Int32 ctrlid, Int32 session_id);

        /// <summary>
        /// recording_filename is the name reported by the native side; the handler installed in
        /// MUCBinding does not compare it with the strFilename passed to Cmd_Record.
        /// </summary>
        [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
        public delegate Int32 event_notify_recording_complete_r(Int32 ctrlid, Int32 result, Int32 line_id, Int32 session_id, String dial_str, String recording_filename, String msg);

        [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
        public delegate Int32 event_notify_restrict_dial_r(Int32 ctrlid);

        [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
        public delegate Int32 event_notify_rhold_r(Int32 ctrlid, Int32 session_id, String dial_str);

        [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
        public delegate Int32 event_notify_smsreg_r(Int32 ctrlid);

        [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
        public delegate Int32 event_notify_smsunreg_r(Int32 ctrlid);

        /// <summary>
        /// play_length and file_length arrive as two separate integers; the installed handler logs
        /// neither, so nothing in this class can tell whether a played file finished.
        /// </summary>
        [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
        public delegate Int32 event_notify_sndplay_complete_r(Int32 ctrlid, Int32 result, String dial_str, String filename, Int32 play_length, Int32 file_length);

        [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
        public delegate Int32 event_notify_sysbootup_r(Int32 ctrlid);

        [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
        public delegate Int32 event_notify_sysreboot_r(Int32 ctrlid);

        [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
        public delegate Int32 event_notify_talk_r(Int32 ctrlid, Int32 session_id, String dial_str);

        [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
        public delegate Int32 event_notify_thold_r(Int32 ctrlid, Int32 session_id, String dial_str);

        [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
        public delegate Int32 event_notify_unmute_r(Int32 ctrlid);

        /// <summary>
        /// Note the spelling unregisted in the type, field and setter names; all three must match
        /// for the registration in MUCBinding to compile.
        /// </summary>
        [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
        public delegate Int32 event_notify_unregisted_r(Int32 ctrlid, String str_ipaddr);

        [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
        public delegate Int32 event_response_ack_r(Int32 ctrlid, Int32 ret_code);

        [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
        public delegate Int32 event_response_bye_r(Int32 ctrlid, Int32 ret_code);

        [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
        public delegate Int32 event_response_decline_r(Int32 ctrlid, Int32 ret_code);

        /// <summary>
        /// The only response type that echoes back a DTMF string; Cmd_dtmf itself returns nothing
        /// to its caller.
        /// </summary>
        [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
        public delegate Int32 event_response_dtmf_r(Int32 ctrlid, String dtmf, Int32 ret_code);

        /// <summary>
        /// Carries the same string/integer pair as the set-CFA response plus a no_answer_time,
        /// which is the counterpart of the sec argument that Cmd_cfa passes to muc_set_cfa_r.
        /// </summary>
        [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
        public delegate Int32 event_response_get_cfg_cfa_r(Int32 ctrlid, String str_value, Int32 value, Int32 no_answer_time, Int32 ret_code);

        [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
        public delegate Int32 event_response_get_cfg_dnd_r(Int32 ctrlid, Int32 value, Int32 ret_code);

        [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
        public delegate Int32 event_response_get_cfg_handset_level_r(Int32 ctrlid, Int32 value, Int32 ret_code);

        [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
        public delegate Int32 event_response_get_cfg_headset_level_r(Int32 ctrlid, Int32 value, Int32 ret_code);

        [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
        public delegate Int32 event_response_get_cfg_ringtone_level_r(Int32 ctrlid, Int32 value, Int32 ret_code);

        [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
        public delegate Int32 event_response_get_cfg_speaker_level_r(Int32 ctrlid, Int32 value, Int32 ret_code);

        [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
        public delegate Int32 event_response_get_status_3way_r(Int32 ctrlid, Int32 value, Int32 ret_code);

        /// <summary>
        /// Reports handset, headset and speaker as three separate integers in a single callback
        /// rather than one call per device.
        /// </summary>
        [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
        public delegate Int32 event_response_get_status_audio_dev_list_r(Int32 ctrlid, Int32 handset, Int32 headset, Int32 speaker, Int32 ret_code);

        [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
        public delegate Int32 event_response_get_status_cfa_r(Int32 ctrlid, Int32 value, Int32 ret_code);

        /// <summary>
        /// Shares its (audio_path, hook_status, ret_code) shape with the set-hook response declared
        /// further down.
        /// </summary>
        [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
        public delegate Int32 event_response_get_status_hook_r(Int32 ctrlid, Int32 audio_path, Int32 hook_status, Int32 ret_code);

        [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
        public delegate Int32 event_response_get_status_pickup_r(Int32 ctrlid, Int32 value, Int32 ret_code);

        [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
        public delegate Int32 event_response_get_status_record_r(Int32 ctrlid, Int32 value, Int32 ret_code);

        [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
        public delegate Int32 event_response_get_status_transfer_r(Int32 ctrlid, Int32 value, Int32 ret_code);

        [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
        public delegate Int32 event_response_invite_3way_r(Int32 ctrlid, Int32 ret_code);

        [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
        public delegate Int32 event_response_invite_hold_r(Int32 ctrlid, Int32 ret_code);

        [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
        public delegate Int32 event_response_invite_mute_r(Int32 ctrlid, Int32 ret_code);

        [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
        public delegate Int32 event_response_invite_receive_r(Int32 ctrlid, Int32 session_id, String dial_str, Int32 ret_code);

        [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
        public delegate Int32 event_response_invite_send_r(Int32 ctrlid, String dial_str, Int32 ret_code);

        [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
        public delegate Int32 event_response_invite_transfer_blind_r(Int32 ctrlid, Int32 ret_code);

        [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
        public delegate Int32 event_response_invite_transfer_r(Int32 ctrlid, Int32 ret_code);

        [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
        public delegate Int32 event_response_message_r(Int32 ctrlid, Int32 ret_code);

        /// <summary>
        /// The four queryalive response types (ipaddr, mac, phoneno and plain) have identical
        /// parameter lists, but they remain separate types because each has its own field and its
        /// own set_cb_ function.
        /// </summary>
        [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
        public delegate Int32 event_response_queryalive_ipaddr_r(Int32 ctrlid, String str_ipaddr, String str_phone_no, String str_time, Int32 ret_code);

        [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
        public delegate Int32 event_response_queryalive_mac_r(Int32 ctrlid, String str_ipaddr, String str_phone_no, String str_time, Int32 ret_code);

        [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
        public delegate Int32 event_response_queryalive_phoneno_r(Int32 ctrlid, String str_ipaddr, String str_phone_no, String str_time, Int32 ret_code);

        [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
        public delegate Int32 event_response_queryalive_r(Int32 ctrlid, String str_ipaddr, String str_phone_no, String str_time, Int32 ret_code);

        /// <summary>
        /// rtp_codec arrives as a string; the installed handler does not log it.
        /// </summary>
        [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
        public delegate Int32 event_response_recording_r(Int32 ctrlid, String rtp_codec, Int32 ret_code);

        /// <summary>
        /// provider_type and server_type arrive in this response, and the library also exposes
        /// muc_get_service_provider_r and muc_get_server_type_r as separate calls.
        /// </summary>
        [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
        public delegate Int32 event_response_register_r(Int32 ctrlid, Int32 provider_type, Int32 server_type, Int32 ret_code);

        [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
        public delegate Int32 event_response_set_cfg_cfa_r(Int32 ctrlid, String str_value, Int32 value, Int32 ret_code);

        [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
        public delegate Int32 event_response_set_cfg_dnd_r(Int32 ctrlid, Int32 value, Int32 ret_code);

        [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
        public delegate Int32 event_response_set_cfg_handset_level_r(Int32 ctrlid, Int32 value, Int32 ret_code);

        [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
        public delegate Int32 event_response_set_cfg_headset_level_r(Int32 ctrlid, Int32 value, Int32 ret_code);

        [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
        public delegate Int32 event_response_set_cfg_ringtone_level_r(Int32 ctrlid, Int32 value, Int32 ret_code);

        [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
        public delegate Int32 event_response_set_cfg_speaker_level_r(Int32 ctrlid, Int32 value, Int32 ret_code);

        [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
        public delegate Int32 event_response_set_status_hook_r(Int32 ctrlid, Int32 audio_path, Int32 hook_status, Int32 ret_code);

        [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
        public delegate Int32 event_response_sndplay_r(Int32 ctrlid, Int32 ret_code);

        [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
        public delegate Int32 event_response_unregister_r(Int32 ctrlid, Int32 ret_code);

        /// <summary>
        /// The five types from here on have no event_ prefix, but their fields are still named
        /// cb_event_response_... and they are registered in exactly the same way as the others.
        /// </summary>
        [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
        public delegate Int32 response_get_cfg_crm_enable_r(Int32 ctrlid, String crm_type, String crm_status, String domain, Int32 ret_code);

        [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
        public delegate Int32 response_get_cfg_phoneno_full_r(Int32 ctrlid, String phoneno_full, Int32 ret_code);

        /// <summary>
        /// Carries only a control id and a return code, so no seed key text arrives through this
        /// callback; Cmd_Set_Password expects its caller to supply the seed key string.
        /// </summary>
        [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
        public delegate Int32 response_seed_key_r(Int32 ctrlid, Int32 ret_code);

        [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
        public delegate Int32 response_set_cfg_crm_enable_r(Int32 ctrlid, String crm_type, String crm_status, String domain, Int32 ret_code);

        [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
        public delegate Int32 response_set_cfg_user_pw_r(Int32 ctrlid, Int32 ret_code);

        /// <summary>
        /// Each field keeps its delegate reachable from a static root. This is required because the
        /// native library keeps only the raw function pointer marshaled from the delegate, and that
        /// pointer is valid only while the delegate has not been collected. All fields start as
        /// null, and MUCBinding fills them before registering them. Replacing a field after
        /// registration without calling the matching set_cb_ function again leaves the native side
        /// holding a pointer to a delegate that may no longer be reachable.
        /// </summary>
        public static event_response_queryalive_r cb_event_response_queryalive_r = null;
        public static event_response_queryalive_mac_r cb_event_response_queryalive_mac_r = null;
        public static event_response_queryalive_ipaddr_r cb_event_response_queryalive_ipaddr_r = null;
        public static event_response_queryalive_phoneno_r cb_event_response_queryalive_phoneno_r = null;
        public static event_response_unregister_r cb_event_response_unregister_r = null;
        public static event_notify_busy_r cb_event_notify_busy_r = null;
        public static event_response_register_r cb_event_response_register_r = null;
        public static event_notify_dialing_r cb_event_notify_dialing_r = null;
        public static event_notify_earlymedia_r cb_event_notify_earlymedia_r = null;
        public static event_notify_talk_r cb_event_notify_talk_r = null;
        public static event_notify_lhold_r cb_event_notify_lhold_r = null;
        public static event_notify_rhold_r cb_event_notify_rhold_r = null;
        public static event_notify_thold_r cb_event_notify_thold_r = null;
        public static event_notify_mute_r cb_event_notify_mute_r = null;
        public static event_notify_unmute_r cb_event_notify_unmute_r = null;
        public static event_notify_disconnect_r cb_event_notify_disconnect_r = null;
        public static event_notify_2nd_receive_r cb_event_notify_2nd_receive_r = null;
        public static event_notify_restrict_dial_r cb_event_notify_restrict_dial_r = null;
        public static event_response_invite_send_r cb_event_response_invite_send_r = null;
        public static event_response_invite_receive_r cb_event_response_invite_receive_r = null;
        public static event_response_invite_hold_r cb_event_response_invite_hold_r = null;
        public static event_response_invite_mute_r cb_event_response_invite_mute_r = null;
        public static event_response_invite_transfer_r cb_event_response_invite_transfer_r = null;
        public static event_response_invite_3way_r cb_event_response_invite_3way_r = null;
        public static event_response_invite_transfer_blind_r cb_event_response_invite_transfer_blind_r = null;
        public static event_notify_callreg_r cb_event_notify_callreg_r = null;
        public static event_notify_callunreg_r cb_event_notify_callunreg_r = null;
        public static event_notify_unregisted_r cb_event_notify_unregisted_r = null;
        public static event_notify_smsreg_r cb_event_notify_smsreg_r = null;
        public static event_notify_smsunreg_r cb_event_notify_smsunreg_r = null;
        public static event_notify_idle_r cb_event_notify_idle_r = null;
        public static event_notify_3way_r cb_event_notify_3way_r = null;
        public static event_notify_mwi_r cb_event_notify_mwi_r = null;
        public static event_notify_msg_ok_r cb_event_notify_msg_ok_r = null;
        public static event_notify_msg_error_r cb_event_notify_msg_error_r = null;
        public static event_notify_sysbootup_r cb_event_notify_sysbootup_r = null;
        public static event_notify_sysreboot_r cb_event_notify_sysreboot_r = null;
        public static event_notify_ip_duplicate_r cb_event_notify_ip_duplicate_r = null;
        public static event_notify_cfa_r cb_event_notify_cfa_r = null;
        public static event_notify_dnd_r cb_event_notify_dnd_r = null;
        public static event_notify_offhook_r cb_event_notify_offhook_r = null;
        public static event_notify_onhook_r cb_event_notify_onhook_r = null;
        public static event_notify_recording_abort_r cb_event_notify_recording_abort_r = null;
        public static event_notify_recording_complete_r cb_event_notify_recording_complete_r = null;
        public static event_notify_sndplay_complete_r cb_event_notify_sndplay_complete_r = null;
        public static event_notify_calllog_r cb_event_notify_calllog_r = null;
        public static event_response_get_cfg_cfa_r cb_event_response_get_cfg_cfa_r = null;
        public static event_response_get_cfg_dnd_r cb_event_response_get_cfg_dnd_r = null;
        public static event_response_get_cfg_ringtone_level_r cb_event_response_get_cfg_ringtone_level_r = null;
        public static event_response_get_cfg_handset_level_r cb_event_response_get_cfg_handset_level_r = null;
        public static event_response_get_cfg_headset_level_r cb_event_response_get_cfg_headset_level_r = null;
        public static event_response_get_cfg_speaker_level_r cb_event_response_get_cfg_speaker_level_r = null;
        public static event_response_set_cfg_cfa_r cb_event_response_set_cfg_cfa_r = null;
        public static event_response_set_cfg_dnd_r cb_event_response_set_cfg_dnd_r = null;
        public static event_response_set_cfg_ringtone_level_r cb_event_response_set_cfg_ringtone_level_r = null;
        public static event_response_set_cfg_handset_level_r cb_event_response_set_cfg_handset_level_r = null;
        public static event_response_set_cfg_headset_level_r cb_event_response_set_cfg_headset_level_r = null;
        public static event_response_set_cfg_speaker_level_r cb_event_response_set_cfg_speaker_level_r = null;
        public static event_response_get_status_audio_dev_list_r cb_event_response_get_status_audio_dev_list_r = null;
        public static event_response_get_status_hook_r cb_event_response_get_status_hook_r = null;
        public static event_response_set_status_hook_r cb_event_response_set_status_hook_r = null;

        /// <summary>
        /// Status-query responses; like the fields above, they are assigned and registered only
        /// inside MUCBinding.
        /// </summary>
        public static event_response_get_status_record_r cb_event_response_get_status_record_r = null;
        public static event_response_get_status_pickup_r cb_event_response_get_status_pickup_r = null;
        public static event_response_get_status_transfer_r cb_event_response_get_status_transfer_r = null;
        public static event_response_get_status_3way_r cb_event_response_get_status_3way_r = null;
        public static event_response_get_status_cfa_r cb_event_response_get_status_cfa_r = null;

        /// <summary>
        /// Responses to call-control commands (sound play, recording, ack, decline, bye, DTMF and
        /// message); each has its own setter called near the end of MUCBinding.
        /// </summary>
        public static event_response_sndplay_r cb_event_response_sndplay_r = null;
        public static event_response_recording_r cb_event_response_recording_r = null;
        public static event_response_ack_r cb_event_response_ack_r = null;
        public static event_response_decline_r cb_event_response_decline_r = null;
        public static event_response_bye_r cb_event_response_bye_r = null;
        public static event_response_dtmf_r cb_event_response_dtmf_r = null;
        public static event_response_message_r cb_event_response_message_r = null;

        /// <summary>
        /// Library-level events for timeouts, messages and initialization. The initialize field is
        /// typed event_initialize_r but named cb_event_event_initialize_r, so searches by type name
        /// and by field name give different results.
        /// </summary>
        public static event_event_send_timeout_r cb_event_event_send_timeout_r = null;
        public static event_event_timeout_r cb_event_event_timeout_r = null;
        public static event_event_message_r cb_event_event_message_r = null;
        public static event_initialize_r cb_event_event_initialize_r = null;

        /// <summary>
        /// These fields hold delegates of the response_ types that have no event_ prefix, yet the
        /// field names keep the cb_event_ prefix.
        /// </summary>
        public static response_get_cfg_phoneno_full_r cb_event_response_get_cfg_phoneno_full_r = null;
        public static response_get_cfg_crm_enable_r cb_event_response_get_cfg_crm_enable_r = null;
        public static response_set_cfg_crm_enable_r cb_event_response_set_cfg_crm_enable_r = null;

        /// <summary>
        /// Password-change and seed-key responses, registered last in MUCBinding.
        /// </summary>
        public static response_set_cfg_user_pw_r cb_event_response_set_cfg_user_pw_r = null;
        public static response_seed_key_r cb_event_response_seed_key_r = null;
        #endregion

        #region CMD
        /// <summary>
        /// The runtime loads muc.dll lazily the first time any extern in this class is called, so a
        /// missing or unloadable DLL surfaces as an exception at that first call rather than when
        /// the class is loaded. Initialize passes its port and buf arguments into value1 and
        /// value2.
        /// </summary>
        [DllImport("muc.dll", CallingConvention = CallingConvention.Cdecl)]
        public static extern Int32 muc_initialize_r(Int32 count, Int32 value1, Int32 value2);

        /// <summary>
        /// Initialize calls this right after muc_initialize_r with the const control id and the
        /// same port value that was passed as value1.
        /// </summary>
        [DllImport("muc.dll", CallingConvention = CallingConvention.Cdecl)]
        public static extern Int32 muc_control_setup_r(Int32 ctrlid, Int32 value);

        /// <summary>
        /// Takes only the control id; the three variants below add a single string that narrows the
        /// query by MAC, IP address or phone number.
        /// </summary>
        [DllImport("muc.dll", CallingConvention = CallingConvention.Cdecl)]
        public static extern Int32 muc_queryalive_r(Int32 ctrlid);

        [DllImport("muc.dll", CallingConvention = CallingConvention.Cdecl)]
        public static extern Int32 muc_queryalive_mac_r(Int32 ctrlid, String str);

        [DllImport("muc.dll", CallingConvention = CallingConvention.Cdecl)]
        public static extern Int32 muc_queryalive_ipaddr_r(Int32 ctrlid, String str);

        [DllImport("muc.dll", CallingConvention = CallingConvention.Cdecl)]
        public static extern Int32 muc_queryalive_phoneno_r(Int32 ctrlid, String str);

        /// <summary>
        /// Each of these three setters stores one string for the given control id.
        /// muc_cmd_register_r takes only the control id, which is why Register calls all three
        /// setters before it.
        /// </summary>
        [DllImport("muc.dll", CallingConvention = CallingConvention.Cdecl)]
        public static extern Int32 muc_set_phoneno_r(Int32 ctrlid, String str);

        [DllImport("muc.dll", CallingConvention = CallingConvention.Cdecl)]
        public static extern Int32 muc_set_ipaddr_r(Int32 ctrlid, String str);

        [DllImport("muc.dll", CallingConvention = CallingConvention.Cdecl)]
        public static extern Int32 muc_set_passwd_r(Int32 ctrlid, String str);

        [DllImport("muc.dll", CallingConvention = CallingConvention.Cdecl)]
        public static extern Int32 muc_cmd_register_r(Int32 ctrlid);

        [DllImport("muc.dll", CallingConvention = CallingConvention.Cdecl)]
        public static extern Int32 muc_cmd_unregister_r(Int32 ctrlid);

        /// <summary>
        /// A StringBuilder argument is marshaled as a writable character buffer whose size is the
        /// builder's capacity, so the native side must not write more than that; Cmd_get_version
        /// allocates 1024 characters. The out length is returned separately from the text.
        /// </summary>
        [DllImport("muc.dll", CallingConvention = CallingConvention.Cdecl)]
        public static extern Int32 muc_get_version_r(StringBuilder str_ver, out UInt32 length);

        /// <summary>
        /// value receives the EnumVars.HEADSET member cast to Int32 by Cmd_Dial; redial, receive
        /// and pickup take the same kind of value.
        /// </summary>
        [DllImport("muc.dll", CallingConvention = CallingConvention.Cdecl)]
        public static extern Int32 muc_cmd_dial_r(Int32 ctrlid, String str, Int32 value);

        [DllImport("muc.dll", CallingConvention = CallingConvention.Cdecl)]
        public static extern Int32 muc_cmd_redial_r(Int32 ctrlid, Int32 value);

        [DllImport("muc.dll", CallingConvention = CallingConvention.Cdecl)]
        public static extern Int32 muc_cmd_receive_r(Int32 ctrlid, Int32 value);

        /// <summary>
        /// Writes its result into the caller's StringBuilder; Cmd_Disconnect supplies a
        /// 64-character buffer.
        /// </summary>
        [DllImport("muc.dll", CallingConvention = CallingConvention.Cdecl)]
        public static extern Int32 muc_cmd_disconnect_r(Int32 ctrlid, StringBuilder str);

        [DllImport("muc.dll", CallingConvention = CallingConvention.Cdecl)]
        public static extern Int32 muc_cmd_dtmf_r(Int32 ctrlid, String str);

        [DllImport("muc.dll", CallingConvention = CallingConvention.Cdecl)]
        public static extern Int32 muc_cmd_mute_r(Int32 ctrlid);

        [DllImport("muc.dll", CallingConvention = CallingConvention.Cdecl)]
        public static extern Int32 muc_cmd_hold_r(Int32 ctrlid);

        [DllImport("muc.dll", CallingConvention = CallingConvention.Cdecl)]
        public static extern Int32 muc_cmd_transfer_r(Int32 ctrlid);

        [DllImport("muc.dll", CallingConvention = CallingConvention.Cdecl)]
        public static extern Int32 muc_cmd_blind_r(Int32 ctrlid, String str);

        /// <summary>
        /// The password string is forwarded unchanged, as is the headset value passed as value.
        /// </summary>
        [DllImport("muc.dll", CallingConvention = CallingConvention.Cdecl)]
        public static extern Int32 muc_cmd_pickup_r(Int32 ctrlid, String password, Int32 value);

        /// <summary>
        /// The optional parameters on this extern (audio_format 0, audio_type 0, port 0, port_range
        /// 20) apply only when it is called directly. Cmd_Record always passes all eight arguments,
        /// using its own defaults.
        /// </summary>
        [DllImport("muc.dll", CallingConvention = CallingConvention.Cdecl)]
        public static extern Int32 muc_cmd_recording_r(Int32 ctrlid, Int32 session_id, Int32 recording_cmd, String strFilename, Int32 audio_format = 0, Int32 audio_type = 0, Int32 port = 0, Int32 port_range = 20);

        /// <summary>
        /// Along with muc_get_ctrlid_r, this is one of only two externs whose integer result a
        /// wrapper returns to its caller.
        /// </summary>
        [DllImport("muc.dll", CallingConvention = CallingConvention.Cdecl)]
        public static extern Int32 muc_cmd_get_recording_state_r(Int32 ctrl_id, Int32 session_id);

        [DllImport("muc.dll", CallingConvention = CallingConvention.Cdecl)]
        public static extern Int32 muc_cmd_sndplay_r(Int32 ctrlid, Int32 value, String str);

        /// <summary>
        /// str may be null: Cmd_cfa defaults dial to null, and a null String is marshaled as a null
        /// pointer.
        /// </summary>
        [DllImport("muc.dll", CallingConvention = CallingConvention.Cdecl)]
        public static extern Int32 muc_set_cfa_r(Int32 ctrlid, Int32 value, String str, Int32 sec);

        [DllImport("muc.dll", CallingConvention = CallingConvention.Cdecl)]
        public static extern Int32 muc_set_dnd_r(Int32 ctrlid, Int32 value);

        [DllImport("muc.dll", CallingConvention = CallingConvention.Cdecl)]
        public static extern Int32 muc_set_volume_level_r(Int32 ctrlid, Int32 value1, Int32 value2);

        [DllImport("muc.dll", CallingConvention = CallingConvention.Cdecl)]
        public static extern Int32 muc_get_volume_level_r(Int32 ctrlid, Int32 value);

        [DllImport("muc.dll", CallingConvention = CallingConvention.Cdecl)]
        public static extern Int32 muc_set_ringtone_level_r(Int32 ctrlid, Int32 value);

        [DllImport("muc.dll", CallingConvention = CallingConvention.Cdecl)]
        public static extern Int32 muc_get_ringtone_level_r(Int32 ctrlid);

        /// <summary>
        /// Takes no control id, so it applies to the library as a whole rather than to control 0.
        /// Cmd_Finalize calls it without checking IS_CONNECTED.
        /// </summary>
        [DllImport("muc.dll", CallingConvention = CallingConvention.Cdecl)]
        public static extern Int32 muc_finalize_r();

        [DllImport("muc.dll", CallingConvention = CallingConvention.Cdecl)]
        public static extern Int32 muc_get_ctrlid_r(String str);

        [DllImport("muc.dll", CallingConvention = CallingConvention.Cdecl)]
        public static extern Int32 muc_get_phoneno_r(Int32 ctrlid, StringBuilder str, out UInt32 length);

        /// <summary>
        /// Initialize passes three fixed integers here; their meaning is defined by the native
        /// library.
        /// </summary>
        [DllImport("muc.dll", CallingConvention = CallingConvention.Cdecl)]
        public static extern Int32 muc_set_ttimer_r(Int32 value1, Int32 value2, Int32 value3);

        /// <summary>
        /// Receives the path already combined with the current directory by Cmd_logging, along with
        /// the retention period in days.
        /// </summary>
        [DllImport("muc.dll", CallingConvention = CallingConvention.Cdecl)]
        public static extern Int32 muc_log_path_r(String log_path, Int32 keep_period_day);

        /// <summary>
        /// value is the EnumVars.LOG_STATUS member cast to Int32.
        /// </summary>
        [DllImport("muc.dll", CallingConvention = CallingConvention.Cdecl)]
        public static extern Int32 muc_log_enable_r(Int32 value);

        [DllImport("muc.dll", CallingConvention = CallingConvention.Cdecl)]
        public static extern Int32 muc_log_write_r(String str);

        [DllImport("muc.dll", CallingConvention = CallingConvention.Cdecl)]
        public static extern Int32 muc_wave_out_r(Int32 ctrlid, Int32 value);

        /// <summary>
        /// The native argument order is (to, message, from). Cmd_message_send takes (msg,
        /// to_phoneno, from_phoneno) and reorders them when it calls this.
        /// </summary>
        [DllImport("muc.dll", CallingConvention = CallingConvention.Cdecl)]
        public static extern Int32 muc_cmd_message_send_r(Int32 ctrlid, String str1, String str2, String str3);

        [DllImport("muc.dll", CallingConvention = CallingConvention.Cdecl)]
        public static extern Int32 muc_cmd_restrict_dial_r(Int32 ctrlid, String str1, String str2, Int32 audio_path);

        [DllImport("muc.dll", CallingConvention = CallingConvention.Cdecl)]
        public static extern Int32 muc_get_sms_register_state_r(Int32 value);

        [DllImport("muc.dll", CallingConvention = CallingConvention.Cdecl)]
        public static extern Int32 muc_get_service_provider_r(Int32 value);

        [DllImport("muc.dll", CallingConvention = CallingConvention.Cdecl)]
        public static extern Int32 muc_get_server_type_r(Int32 value);

        /// <summary>
        /// Takes a single integer named value rather than ctrlid; Cmd_conference passes the control
        /// id in that slot.
        /// </summary>
        [DllImport("muc.dll", CallingConvention = CallingConvention.Cdecl)]
        public static extern Int32 muc_cmd_conference_r(Int32 value);

        /// <summary>
        /// Returns only a status code; the only callback type in this class that carries a full
        /// phone number string is response_get_cfg_phoneno_full_r.
        /// </summary>
        [DllImport("muc.dll", CallingConvention = CallingConvention.Cdecl)]
        public static extern Int32 muc_get_phoneno_full_r(Int32 ctrlid);

        [DllImport("muc.dll", CallingConvention = CallingConvention.Cdecl)]
        public static extern Int32 muc_get_crm_enable_r(Int32 ctrlid);

        /// <summary>
        /// Receives the three CRM strings unchanged from Cmd_Set_Crm_Enable, in the same order.
        /// </summary>
        [DllImport("muc.dll", CallingConvention = CallingConvention.Cdecl)]
        public static extern Int32 muc_set_crm_enable_r(Int32 ctrlid, String crm_type, String crm_status, String domain);

        /// <summary>
        /// Takes the seed key and the new password as separate strings; Cmd_Set_Password passes
        /// them in that order.
        /// </summary>
        [DllImport("muc.dll", CallingConvention = CallingConvention.Cdecl)]
        public static extern Int32 muc_set_user_pw_r(Int32 ctrlid, String seed_key, String user_pw);
        #endregion

        /// <summary>
        /// C# 함수를 C 함수에 매핑
        /// </summary>
        [DllImport("muc.dll", CallingConvention = CallingConvention.Cdecl)]
        public static extern Int32 muc_get_mac_addr_r(Int32 ctrlid, [MarshalAs(UnmanagedType.LPStr)]StringBuilder mac_addr);

        /// <summary>
        /// Takes only the control id; the response_seed_key_r callback type carries no key text.
        /// </summary>
        [DllImport("muc.dll", CallingConvention = CallingConvention.Cdecl)]
        public static extern Int32 muc_seed_key_request_r(Int32 ctrlid);

        /// <summary>
        /// Every set_cb_ function takes a delegate marshaled as a FunctionPtr, meaning the native
        /// side receives a raw function pointer. The functions return void, so a failed
        /// registration cannot be detected from managed code. Registering the same callback again
        /// replaces whichever pointer the library holds, which is why the delegate passed here must
        /// stay stored in its static field.
        /// </summary>
        [DllImport("muc.dll", CallingConvention = CallingConvention.Cdecl)]
        public static extern void set_cb_event_response_queryalive_r([MarshalAs(UnmanagedType.FunctionPtr)]event_response_queryalive_r callbackPointer);

        [DllImport("muc.dll", CallingConvention = CallingConvention.Cdecl)]
        public static extern void set_cb_event_response_queryalive_mac_r([MarshalAs(UnmanagedType.FunctionPtr)]event_response_queryalive_mac_r callbackPointer);

        [DllImport("muc.dll", CallingConvention = CallingConvention.Cdecl)]
        public static extern void set_cb_event_response_queryalive_ipaddr_r([MarshalAs(UnmanagedType.FunctionPtr)]event_response_queryalive_ipaddr_r callbackPointer);

        [DllImport("muc.dll", CallingConvention = CallingConvention.Cdecl)]
        public static extern void set_cb_event_response_queryalive_phoneno_r([MarshalAs(UnmanagedType.FunctionPtr)]event_response_queryalive_phoneno_r callbackPointer);

        [DllImport("muc.dll", CallingConvention = CallingConvention.Cdecl)]
        public static extern void set_cb_event_response_unregister_r([MarshalAs(UnmanagedType.FunctionPtr)]event_response_unregister_r callbackPointer);

        [DllImport("muc.dll", CallingConvention = CallingConvention.Cdecl)]
        public static extern void set_cb_event_notify_busy_r([MarshalAs(UnmanagedType.FunctionPtr)]event_notify_busy_r callbackPointer);

        /// <summary>
        /// Registers the handler for registration responses; Register triggers the request that
        /// leads to this callback.
        /// </summary>
        [DllImport("muc.dll", CallingConvention = CallingConvention.Cdecl)]
        public static extern void set_cb_event_response_register_r([MarshalAs(UnmanagedType.FunctionPtr)]event_response_register_r callbackPointer);

        [DllImport("muc.dll", CallingConvention = CallingConvention.Cdecl)]
        public static extern void set_cb_event_notify_dialing_r([MarshalAs(UnmanagedType.FunctionPtr)]event_notify_dialing_r callbackPointer);

        [DllImport("muc.dll", CallingConvention = CallingConvention.Cdecl)]
        public static extern void set_cb_event_notify_earlymedia_r([MarshalAs(UnmanagedType.FunctionPtr)]event_notify_earlymedia_r callbackPointer);

        [DllImport("muc.dll", CallingConvention = CallingConvention.Cdecl)]
        public static extern void set_cb_event_notify_talk_r([MarshalAs(UnmanagedType.FunctionPtr)]event_notify_talk_r callbackPointer);

        [DllImport("muc.dll", CallingConvention = CallingConvention.Cdecl)]
        public static extern void set_cb_event_notify_lhold_r([MarshalAs(UnmanagedType.FunctionPtr)]event_notify_lhold_r callbackPointer);

        [DllImport("muc.dll", CallingConvention = CallingConvention.Cdecl)]
        public static extern void set_cb_event_notify_rhold_r([MarshalAs(UnmanagedType.FunctionPtr)]event_notify_rhold_r callbackPointer);

        [DllImport("muc.dll", CallingConvention = CallingConvention.Cdecl)]
        public static extern void set_cb_event_notify_thold_r([MarshalAs(UnmanagedType.FunctionPtr)]event_notify_thold_r callbackPointer);

        [DllImport("muc.dll", CallingConvention = CallingConvention.Cdecl)]
        public static extern void set_cb_event_notify_mute_r([MarshalAs(UnmanagedType.FunctionPtr)]event_notify_mute_r callbackPointer);

        [DllImport("muc.dll", CallingConvention = CallingConvention.Cdecl)]
        public static extern void set_cb_event_notify_unmute_r([MarshalAs(UnmanagedType.FunctionPtr)]event_notify_unmute_r callbackPointer);

        [DllImport("muc.dll", CallingConvention = CallingConvention.Cdecl)]
        public static extern void set_cb_event_notify_disconnect_r([MarshalAs(UnmanagedType.FunctionPtr)]event_notify_disconnect_r callbackPointer);

        [DllImport("muc.dll", CallingConvention = CallingConvention.Cdecl)]
        public static extern void set_cb_event_notify_2nd_receive_r([MarshalAs(UnmanagedType.FunctionPtr)]event_notify_2nd_receive_r callbackPointer);

        [DllImport("muc.dll", CallingConvention = CallingConvention.Cdecl)]
        public static extern void set_cb_event_notify_restrict_dial_r([MarshalAs(UnmanagedType.FunctionPtr)]event_notify_restrict_dial_r callbackPointer);

        [DllImport("muc.dll", CallingConvention = CallingConvention.Cdecl)]
        public static extern void set_cb_event_response_invite_send_r([MarshalAs(UnmanagedType.FunctionPtr)]event_response_invite_send_r callbackPointer);

        [DllImport("muc.dll", CallingConvention = CallingConvention.Cdecl)]
        public static extern void set_cb_event_response_invite_receive_r([MarshalAs(UnmanagedType.FunctionPtr)]event_response_invite_receive_r callbackPointer);

        [DllImport("muc.dll", CallingConvention = CallingConvention.Cdecl)]
        public static extern void set_cb_event_response_invite_hold_r([MarshalAs(UnmanagedType.FunctionPtr)]event_response_invite_hold_r callbackPointer);

        [DllImport("muc.dll", CallingConvention = CallingConvention.Cdecl)]
        public static extern void set_cb_event_response_invite_mute_r([MarshalAs(UnmanagedType.FunctionPtr)]event_response_invite_mute_r callbackPointer);

        [DllImport("muc.dll", CallingConvention = CallingConvention.Cdecl)]
        public static extern void set_cb_event_response_invite_transfer_r([MarshalAs(UnmanagedType.FunctionPtr)]event_response_invite_transfer_r callbackPointer);

        [DllImport("muc.dll", CallingConvention = CallingConvention.Cdecl)]
        public static extern void set_cb_event_response_invite_3way_r([MarshalAs(UnmanagedType.FunctionPtr)]event_response_invite_3way_r callbackPointer);

        [DllImport("muc.dll", CallingConvention = CallingConvention.Cdecl)]
        public static extern void set_cb_event_response_invite_transfer_blind_r([MarshalAs(UnmanagedType.FunctionPtr)]event_response_invite_transfer_blind_r callbackPointer);

        [DllImport("muc.dll", CallingConvention = CallingConvention.Cdecl)]
        public static extern void set_cb_event_notify_callreg_r([MarshalAs(UnmanagedType.FunctionPtr)]event_notify_callreg_r callbackPointer);

        [DllImport("muc.dll", CallingConvention = CallingConvention.Cdecl)]
        public static extern void set_cb_event_notify_callunreg_r([MarshalAs(UnmanagedType.FunctionPtr)]event_notify_callunreg_r callbackPointer);

        [DllImport("muc.dll", CallingConvention = CallingConvention.Cdecl)]
        public static extern void set_cb_event_notify_unregisted_r([MarshalAs(UnmanagedType.FunctionPtr)]event_notify_unregisted_r callbackPointer);

        [DllImport("muc.dll", CallingConvention = CallingConvention.Cdecl)]
        public static extern void set_cb_event_notify_smsreg_r([MarshalAs(UnmanagedType.FunctionPtr)]event_notify_smsreg_r callbackPointer);

        [DllImport("muc.dll", CallingConvention = CallingConvention.Cdecl)]
        public static extern void set_cb_event_notify_smsunreg_r([MarshalAs(UnmanagedType.FunctionPtr)]event_notify_smsunreg_r callbackPointer);

        [DllImport("muc.dll", CallingConvention = CallingConvention.Cdecl)]
        public static extern void set_cb_event_notify_idle_r([MarshalAs(UnmanagedType.FunctionPtr)]event_notify_idle_r callbackPointer);

        [DllImport("muc.dll", CallingConvention = CallingConvention.Cdecl)]
        public static extern void set_cb_event_notify_3way_r([MarshalAs(UnmanagedType.FunctionPtr)]event_notify_3way_r callbackPointer);

        [DllImport("muc.dll", CallingConvention = CallingConvention.Cdecl)]
        public static extern void set_cb_event_notify_mwi_r([MarshalAs(UnmanagedType.FunctionPtr)]event_notify_mwi_r callbackPointer);

        [DllImport("muc.dll", CallingConvention = CallingConvention.Cdecl)]
        public static extern void set_cb_event_notify_msg_ok_r([MarshalAs(UnmanagedType.FunctionPtr)]event_notify_msg_ok_r callbackPointer);

        [DllImport("muc.dll", CallingConvention = CallingConvention.Cdecl)]
        public static extern void set_cb_event_notify_msg_error_r([MarshalAs(UnmanagedType.FunctionPtr)]event_notify_msg_error_r callbackPointer);

        [DllImport("muc.dll", CallingConvention = CallingConvention.Cdecl)]
        public static extern void set_cb_event_notify_sysbootup_r([MarshalAs(UnmanagedType.FunctionPtr)]event_notify_sysbootup_r callbackPointer);

        [DllImport("muc.dll", CallingConvention = CallingConvention.Cdecl)]
        public static extern void set_cb_event_notify_sysreboot_r([MarshalAs(UnmanagedType.FunctionPtr)]event_notify_sysreboot_r callbackPointer);

        [DllImport("muc.dll", CallingConvention = CallingConvention.Cdecl)]
        public static extern void set_cb_event_notify_ip_duplicate_r([MarshalAs(UnmanagedType.FunctionPtr)]event_notify_ip_duplicate_r callbackPointer);

        [DllImport("muc.dll", CallingConvention = CallingConvention.Cdecl)]
        public static extern void set_cb_event_notify_cfa_r([MarshalAs(UnmanagedType.FunctionPtr)]event_notify_cfa_r callbackPointer);

        [DllImport("muc.dll", CallingConvention = CallingConvention.Cdecl)]
        public static extern void set_cb_event_notify_dnd_r([MarshalAs(UnmanagedType.FunctionPtr)]event_notify_dnd_r callbackPointer);

        [DllImport("muc.dll", CallingConvention = CallingConvention.Cdecl)]
        public static extern void set_cb_event_notify_offhook_r([MarshalAs(UnmanagedType.FunctionPtr)]event_notify_offhook_r callbackPointer);

        [DllImport("muc.dll", CallingConvention = CallingConvention.Cdecl)]
        public static extern void set_cb_event_notify_onhook_r([MarshalAs(UnmanagedType.FunctionPtr)]event_notify_onhook_r callbackPointer);

        [DllImport("muc.dll", CallingConvention = CallingConvention.Cdecl)]
        public static extern void set_cb_event_response_recording_r([MarshalAs(UnmanagedType.FunctionPtr)]event_response_recording_r callbackPointer);

        [DllImport("muc.dll", CallingConvention = CallingConvention.Cdecl)]
        public static extern void set_cb_event_notify_recording_abort_r([MarshalAs(UnmanagedType.FunctionPtr)]event_notify_recording_abort_r callbackPointer);

        /// <summary>
        /// Registers the recording-complete handler, the counterpart of commands sent through
        /// Cmd_Record.
        /// </summary>
        [DllImport("muc.dll", CallingConvention = CallingConvention.Cdecl)]
        public static extern void set_cb_event_notify_recording_complete_r([MarshalAs(UnmanagedType.FunctionPtr)]event_notify_recording_complete_r callbackPointer);

        [DllImport("muc.dll", CallingConvention = CallingConvention.Cdecl)]
        public static extern void set_cb_event_notify_sndplay_complete_r([MarshalAs(UnmanagedType.FunctionPtr)]event_notify_sndplay_complete_r callbackPointer);

        [DllImport("muc.dll", CallingConvention = CallingConvention.Cdecl)]
        public static extern void set_cb_event_notify_calllog_r([MarshalAs(UnmanagedType.FunctionPtr)]event_notify_calllog_r callbackPointer);

        [DllImport("muc.dll", CallingConvention = CallingConvention.Cdecl)]
        public static extern void set_cb_event_response_get_cfg_cfa_r([MarshalAs(UnmanagedType.FunctionPtr)]event_response_get_cfg_cfa_r callbackPointer);

        [DllImport("muc.dll", CallingConvention = CallingConvention.Cdecl)]
        public static extern void set_cb_event_response_get_cfg_dnd_r([MarshalAs(UnmanagedType.FunctionPtr)]event_response_get_cfg_dnd_r callbackPointer);

        [DllImport("muc.dll", CallingConvention = CallingConvention.Cdecl)]
        public static extern void set_cb_event_response_get_cfg_ringtone_level_r([MarshalAs(UnmanagedType.FunctionPtr)]event_response_get_cfg_ringtone_level_r callbackPointer);

        [DllImport("muc.dll", CallingConvention = CallingConvention.Cdecl)]
        public static extern void set_cb_event_response_get_cfg_handset_level_r([MarshalAs(UnmanagedType.FunctionPtr)]event_response_get_cfg_handset_level_r callbackPointer);

        [DllImport("muc.dll", CallingConvention = CallingConvention.Cdecl)]
        public static extern void set_cb_event_response_get_cfg_headset_level_r([MarshalAs(UnmanagedType.FunctionPtr)]event_response_get_cfg_headset_level_r callbackPointer);

        [DllImport("muc.dll", CallingConvention = CallingConvention.Cdecl)]
        public static extern void set_cb_event_response_get_cfg_speaker_level_r([MarshalAs(UnmanagedType.FunctionPtr)]event_response_get_cfg_speaker_level_r callbackPointer);

        [DllImport("muc.dll", CallingConvention = CallingConvention.Cdecl)]
        public static extern void set_cb_event_response_set_cfg_cfa_r([MarshalAs(UnmanagedType.FunctionPtr)]event_response_set_cfg_cfa_r callbackPointer);

        [DllImport("muc.dll", CallingConvention = CallingConvention.Cdecl)]
        public static extern void set_cb_event_response_set_cfg_dnd_r([MarshalAs(UnmanagedType.FunctionPtr)]event_response_set_cfg_dnd_r callbackPointer);

        [DllImport("muc.dll", CallingConvention = CallingConvention.Cdecl)]
        public static extern void set_cb_event_response_set_cfg_ringtone_level_r([MarshalAs(UnmanagedType.FunctionPtr)]event_response_set_cfg_ringtone_level_r callbackPointer);

        [DllImport("muc.dll", CallingConvention = CallingConvention.Cdecl)]
        public static extern void set_cb_event_response_set_cfg_handset_level_r([MarshalAs(UnmanagedType.FunctionPtr)]event_response_set_cfg_handset_level_r callbackPointer);

        [DllImport("muc.dll", CallingConvention = CallingConvention.Cdecl)]
        public static extern void set_cb_event_response_set_cfg_headset_level_r([MarshalAs(UnmanagedType.FunctionPtr)]event_response_set_cfg_headset_level_r callbackPointer);

        [DllImport("muc.dll", CallingConvention = CallingConvention.Cdecl)]
        public static extern void set_cb_event_response_set_cfg_speaker_level_r([MarshalAs(UnmanagedType.FunctionPtr)]event_response_set_cfg_speaker_level_r callbackPointer);

        [DllImport("muc.dll", CallingConvention = CallingConvention.Cdecl)]
        public static extern void set_cb_event_response_get_status_audio_dev_list_r([MarshalAs(UnmanagedType.FunctionPtr)]event_response_get_status_audio_dev_list_r callbackPointer);

        [DllImport("muc.dll", CallingConvention = CallingConvention.Cdecl)]
        public static extern void set_cb_event_response_get_status_hook_r([MarshalAs(UnmanagedType.FunctionPtr)]event_response_get_status_hook_r callbackPointer);

        [DllImport("muc.dll", CallingConvention = CallingConvention.Cdecl)]
        public static extern void set_cb_event_response_set_status_hook_r([MarshalAs(UnmanagedType.FunctionPtr)]event_response_set_status_hook_r callbackPointer);

        [DllImport("muc.dll", CallingConvention = CallingConvention.Cdecl)]
        public static extern void set_cb_event_response_get_status_record_r([MarshalAs(UnmanagedType.FunctionPtr)]event_response_get_status_record_r callbackPointer);

        [DllImport("muc.dll", CallingConvention = CallingConvention.Cdecl)]
        public static extern void set_cb_event_response_get_status_pickup_r([MarshalAs(UnmanagedType.FunctionPtr)]event_response_get_status_pickup_r callbackPointer);

        [DllImport("muc.dll", CallingConvention = CallingConvention.Cdecl)]
        public static extern void set_cb_event_response_get_status_transfer_r([MarshalAs(UnmanagedType.FunctionPtr)]event_response_get_status_transfer_r callbackPointer);

        [DllImport("muc.dll", CallingConvention = CallingConvention.Cdecl)]
        public static extern void set_cb_event_response_get_status_3way_r([MarshalAs(UnmanagedType.FunctionPtr)]event_response_get_status_3way_r callbackPointer);

        [DllImport("muc.dll", CallingConvention = CallingConvention.Cdecl)]
        public static extern void set_cb_event_response_get_status_cfa_r([MarshalAs(UnmanagedType.FunctionPtr)]event_response_get_status_cfa_r callbackPointer);

        [DllImport("muc.dll", CallingConvention = CallingConvention.Cdecl)]
        public static extern void set_cb_event_response_sndplay_r([MarshalAs(UnmanagedType.FunctionPtr)]event_response_sndplay_r callbackPointer);

        [DllImport("muc.dll", CallingConvention = CallingConvention.Cdecl)]
        public static extern void set_cb_event_response_ack_r([MarshalAs(UnmanagedType.FunctionPtr)]event_response_ack_r callbackPointer);

        [DllImport("muc.dll", CallingConvention = CallingConvention.Cdecl)]
        public static extern void set_cb_event_response_decline_r([MarshalAs(UnmanagedType.FunctionPtr)]event_response_decline_r callbackPointer);

        [DllImport("muc.dll", CallingConvention = CallingConvention.Cdecl)]
        public static extern void set_cb_event_response_bye_r([MarshalAs(UnmanagedType.FunctionPtr)]event_response_bye_r callbackPointer);

        [DllImport("muc.dll", CallingConvention = CallingConvention.Cdecl)]
        public static extern void set_cb_event_response_dtmf_r([MarshalAs(UnmanagedType.FunctionPtr)]event_response_dtmf_r callbackPointer);

        [DllImport("muc.dll", CallingConvention = CallingConvention.Cdecl)]
        public static extern void set_cb_event_response_message_r([MarshalAs(UnmanagedType.FunctionPtr)]event_response_message_r callbackPointer);

        [DllImport("muc.dll", CallingConvention = CallingConvention.Cdecl)]
        public static extern void set_cb_event_event_send_timeout_r([MarshalAs(UnmanagedType.FunctionPtr)]event_event_send_timeout_r callbackPointer);

        [DllImport("muc.dll", CallingConvention = CallingConvention.Cdecl)]
        public static extern void set_cb_event_event_timeout_r([MarshalAs(UnmanagedType.FunctionPtr)]event_event_timeout_r callbackPointer);

        [DllImport("muc.dll", CallingConvention = CallingConvention.Cdecl)]
        public static extern void set_cb_event_event_message_r([MarshalAs(UnmanagedType.FunctionPtr)]event_event_message_r callbackPointer);

        /// <summary>
        /// The setter name uses event_event_initialize_r, while the delegate type it takes is
        /// event_initialize_r.
        /// </summary>
        [DllImport("muc.dll", CallingConvention = CallingConvention.Cdecl)]
        public static extern void set_cb_event_event_initialize_r([MarshalAs(UnmanagedType.FunctionPtr)]event_initialize_r callbackPointer);

        [DllImport("muc.dll", CallingConvention = CallingConvention.Cdecl)]
        public static extern void set_cb_event_response_get_cfg_phoneno_full_r([MarshalAs(UnmanagedType.FunctionPtr)]response_get_cfg_phoneno_full_r callbackPointer);

        [DllImport("muc.dll", CallingConvention = CallingConvention.Cdecl)]
        public static extern void set_cb_event_response_get_cfg_crm_enable_r([MarshalAs(UnmanagedType.FunctionPtr)]response_get_cfg_crm_enable_r callbackPointer);

        [DllImport("muc.dll", CallingConvention = CallingConvention.Cdecl)]
        public static extern void set_cb_event_response_set_cfg_crm_enable_r([MarshalAs(UnmanagedType.FunctionPtr)]response_set_cfg_crm_enable_r callbackPointer);

        [DllImport("muc.dll", CallingConvention = CallingConvention.Cdecl)]
        public static extern void set_cb_event_response_set_cfg_user_pw_r([MarshalAs(UnmanagedType.FunctionPtr)]response_set_cfg_user_pw_r callbackPointer);

        /// <summary>
        /// Last registration function declared; MUCBinding calls it last as well.
        /// </summary>
        [DllImport("muc.dll", CallingConvention = CallingConvention.Cdecl)]
        public static extern void set_cb_event_response_seed_key_r([MarshalAs(UnmanagedType.FunctionPtr)]response_seed_key_r callbackPointer);

        #region 함수 제작
        //로컬 로그 파일 남김
        //keepPeriodDay : 보관 기간 일단위
        public static void Cmd_logging(EnumVars.LOG_STATUS val, String path, Int32 keepPeriodDay = 30)
        {
            // Path.Combine returns path itself when path is absolute, so only a relative path is
            // placed under the process's current directory. For example, with current directory
            // C:\app and path "log", the result is C:\app\log. Because the current directory can
            // change at run time, the result depends on when this method is called.
            String logPath = Path.Combine(Directory.GetCurrentDirectory(), path);
            // The path and retention period are set before logging is enabled, so the enable call
            // in the next line already has a destination configured.
            muc_log_path_r(logPath, keepPeriodDay);
            // val is sent as its underlying integer; no check limits it to defined LOG_STATUS
            // members.
            muc_log_enable_r((Int32)val);
        }

        //C#에서 C로 매핑된 DLL 파일의 함수 실행. 비동기 처리를 하기 위해서는 각 컴포넌트의 ID를 지정해 주어야 처리가 가능
        public static void Initialize(Int32 count, Int32 port, Int32 buf)
        {

            // Sets up the library before the control-specific setup in the next line; the returned
            // status is discarded, so a failure here does not stop the following two calls.
            muc_initialize_r(count, port, buf);
            // Binds control id 0 using the same port value that was passed as value1 above.
            muc_control_setup_r(_currentID, port);

            // Passes three fixed integers on every call to Initialize; changing them changes the
            // library-wide values for every later command.
            muc_set_ttimer_r(500, 3000, 10000);
        }

        /// <summary>
        /// Queryalive를 전체 단말기에 요청
        /// </summary>
        public static void QueryAlive()
        {
            // Not gated on IS_CONNECTED, so a discovery query can be sent before the client is
            // marked connected; replies come back through the queryalive callback.
            muc_queryalive_r(_currentID);
        }

        /// <summary>
        ///  mac주소로 Queryalive를 특정 타겟을 검색
        /// </summary>
        /// <param name="mac"></param>
        public static void QueryAliveMac(String mac)
        {
            // Forwards the MAC string unchanged; the wrapper does no formatting or validation.
            muc_queryalive_mac_r(_currentID, mac);
        }

        /// <summary>
        /// ip 주소로 Queryalive를 특정 타겟을 검색
        /// </summary>
        /// <param name="ip"></param>
        public static void QueryAliveIp(String ip)
        {
            // Forwards the IP string unchanged; replies come through the ipaddr variant of the
            // queryalive callback.
            muc_queryalive_ipaddr_r(_currentID, ip);
        }

        /// <summary>
        /// 전화번호로 Queryalive를 특정 타겟을 검색
        /// </summary>
        /// <param name="phoneno"></param>
        public static void QueryAlivePhoneno(String phoneno)
        {
            // Forwards the phone-number string unchanged, including any separators in it.
            muc_queryalive_phoneno_r(_currentID, phoneno);
        }

        /// <summary>
        ///  서버에 등록을 진행함
        /// </summary>
        /// <param name="id">사용자 계정</param>
        /// <param name="pwd">비밀번호</param>
        /// <param name="ip">IP ( 웹에서 동적으로 가져와야 한다. )</param>
        public static void Register(String id, String pwd, String ip)
        {
            // The account id goes into the phone-number slot of the control.
            muc_set_phoneno_r(_currentID, id);
            muc_set_ipaddr_r(_currentID, ip);
            muc_set_passwd_r(_currentID, pwd);
            // Only the control id is passed here, so registration uses whatever the three setters
            // above stored. Calling Register with new values overwrites those stored values before
            // the command is sent.
            muc_cmd_register_r(_currentID);
        }

        /// <summary>
        /// 단말기 등록 취소
        /// </summary>	
        public static void Unregister()
        {
            // Sent regardless of IS_CONNECTED.
            muc_cmd_unregister_r(_currentID);
        }

        /// <summary>
        /// 전화번호 걸기
        /// </summary>
        /// <param name="phoneno">전화번호</param>
        public static void Cmd_Dial(String phoneno, EnumVars.HEADSET val)
        {

            // Without this gate, the dial would reach the native library even when the client is
            // not marked connected; with it, the call silently does nothing and the caller
            // receives no indication.
            if (!IS_CONNECTED)
            {
                return;
            }

            // The HEADSET enum is sent as its integer value; the phone number string is passed as
            // given, including any hyphens.
            muc_cmd_dial_r(_currentID, phoneno, (Int32)val);
        }

        /// <summary>
        /// 다시걸기
        /// </summary>
        public static void Cmd_Redial(EnumVars.HEADSET val)
        {

            // Same silent-return gate as Cmd_Dial.
            if (!IS_CONNECTED)
            {
                return;
            }

            // Takes no number; only the control id and the audio-device value are sent.
            muc_cmd_redial_r(_currentID, (Int32)val);
        }

        /// <summary>
        /// 받기
        /// </summary>
        public static void Cmd_Receive(EnumVars.HEADSET val)
        {

            // Same silent-return gate as the other call commands.
            if (!IS_CONNECTED)
            {
                return;
            }

            // Passes the headset value exactly as Cmd_Dial does.
            muc_cmd_receive_r(_currentID, (Int32)val);
        }

        /// <summary>
        /// 끊기
        /// </summary>
        public static String Cmd_Disconnect()
        {

            // Returns String.Empty rather than null when not connected, so callers can use the
            // result without a null check.
            if (!IS_CONNECTED)
            {
                return String.Empty;
            }

            // The builder's capacity of 64 is the buffer size the native call may write into; any
            // text it returns must fit within 64 characters.
            StringBuilder str = new StringBuilder(64);
            // The native return code is discarded; only the buffer contents reach the caller.
            muc_cmd_disconnect_r(_currentID, str);
            // If the native side wrote nothing, the result is an empty string.
            return str.ToString();
        }

        /// <summary>
        /// DTMF 전송
        /// </summary>
        public static void Cmd_dtmf(String dtmf)
        {

            // Same silent-return gate.
            if (!IS_CONNECTED)
            {
                return;
            }

            // The DTMF string is forwarded as is, so a single call can carry one or more digits.
            muc_cmd_dtmf_r(_currentID, dtmf);
        }

        /// <summary>
        /// 음소거
        /// </summary>
        public static void Cmd_Mute()
        {

            // Same silent-return gate.
            if (!IS_CONNECTED)
            {
                return;
            }

            // Only the control id is sent with no on/off value, so whether this mutes or unmutes
            // is decided on the native side; the mute and unmute notifications report the outcome.
            muc_cmd_mute_r(_currentID);
        }

        /// <summary>
        ///  대기중
        /// </summary>
        public static void Cmd_Hold()
        {
            // Same silent-return gate.
            if (!IS_CONNECTED)
            {
                return;
            }

            // Only the control id is sent; as with mute, there is no separate release command
            // here.
            muc_cmd_hold_r(_currentID);
        }

        /// <summary>
        /// 전환하기
        /// </summary>
        public static void Cmd_transfer()
        {
            // Same silent-return gate.
            if (!IS_CONNECTED)
            {
                return;
            }

            // Takes no target number, unlike Cmd_Blind below, which passes one.
            muc_cmd_transfer_r(_currentID);
        }

        /// <summary>
        /// 상담 전환
        /// </summary>
        /// <param name="phoneno"></param>
        public static void Cmd_Blind(String phoneno)
        {
            // Same silent-return gate.
            if (!IS_CONNECTED)
            {
                return;
            }

            // The target number goes to muc_cmd_blind_r; its result is reported through the
            // invite_transfer_blind response type.
            muc_cmd_blind_r(_currentID, phoneno);
        }

        /// <summary>
        /// 당겨 받기
        /// </summary>
        /// <param name="password"></param>
        public static void Cmd_PickUp(String password, EnumVars.HEADSET val)
        {
            // Same silent-return gate.
            if (!IS_CONNECTED)
            {
                return;
            }

            // The password string and the headset value are passed through unchanged.
            muc_cmd_pickup_r(_currentID, password, (Int32)val);
        }

        /// <summary>
        /// 녹취 상태 체크
        /// </summary>
        public static Int32 Cmd_Get_Record_State()
        {
            // Returns 0 when not connected, so a caller cannot tell that case apart from a native
            // result of 0.
            if (!IS_CONNECTED)
            {
                return 0;
            }

            // The session id is always 0, so this reads the recording state of session 0 only.
            return muc_cmd_get_recording_state_r(_currentID, 0);
        }

        /// <summary>
        /// 통화 녹음
        /// </summary>
        /// <param name="cmd"></param>
        public static void Cmd_Record(Int32 cmd, String strFilename = "",
            Int32 audio_format = (Int32)EnumVars.RECORD_AUDIO_FORMAT.WAV,
            Int32 audio_type = (Int32)EnumVars.RECORD_MIX_TYPE.HANDSET_MIX,
            Int32 port = 7535,
            Int32 port_range = 20)
        {

            // Same silent-return gate; the defaults let Cmd_Record(cmd) send an empty file name,
            // WAV format, HANDSET_MIX type, port 7535 and a port range of 20.
            if (!IS_CONNECTED)
            {
                return;
            }

            // Session 0 is hard-coded, matching Cmd_Get_Record_State. For example, Cmd_Record(1)
            // calls muc_cmd_recording_r(0, 0, 1, "", WAV, HANDSET_MIX, 7535, 20), with the two
            // enum values sent as integers.
            muc_cmd_recording_r(_currentID, 0, cmd, strFilename, audio_format, audio_type, port, port_range);
        }

        /// <summary>
        /// 파일 재생
        /// </summary>
        /// <param name="cmd"></param>
        public static void Cmd_Sndplay(EnumVars.PLAY_CMD cmd, string filename)
        {
            // Same silent-return gate.
            if (!IS_CONNECTED)
            {
                return;
            }

            // The PLAY_CMD enum is sent as an integer along with the file name, which is not
            // checked for existence.
            muc_cmd_sndplay_r(_currentID, (Int32)cmd, filename);
        }

        /// <summary>
        /// CFA 설정
        /// </summary>
        public static void Cmd_cfa(EnumVars.CFA_MODE mode, String dial = null, Int32 sec = 0)
        {

            // Same silent-return gate.
            if (!IS_CONNECTED)
            {
                return;
            }

            // With the defaults, Cmd_cfa(mode) sends a null dial pointer and 0 seconds, so only
            // the mode integer carries information.
            muc_set_cfa_r(_currentID, (Int32)mode, dial, sec);
        }

        /// <summary>
        /// DND 설정
        /// </summary>
        public static void Cmd_dnd(EnumVars.DND_MODE mode)
        {
            // Same silent-return gate.
            if (!IS_CONNECTED)
            {
                return;
            }

            // The DND_MODE enum is sent as an integer.
            muc_set_dnd_r(_currentID, (Int32)mode);
        }

        /// <summary>
        /// MUC 종료
        /// </summary>
        public static void Cmd_Finalize()
        {
            // Ungated and takes no control id, so it can be called during shutdown whatever the
            // connection state.
            muc_finalize_r();
        }

        /// <summary>
        ///  버전정보 가져오기
        /// </summary>
        public static String Cmd_get_version()
        {
            // The 1024-character capacity is the largest version string the native call may write.
            StringBuilder str = new StringBuilder(1024);
            UInt32 length = 0;
            // length is filled by the native call but not used afterward; the returned text comes
            // from the builder alone.
            muc_get_version_r(str, out length);
            return str.ToString();
        }

        /// <summary>
        /// ID 구하기
        /// </summary>
        /// <param name="id"></param>
        public static Int32 Cmd_get_controlID(String id)
        {
            // Ungated, and the native result is returned unchanged, so the caller decides what a
            // given id or error value means.
            return muc_get_ctrlid_r(id);
        }

        /// <summary>
        /// SMS 전송
        /// </summary>
        public static void Cmd_message_send(String msg, String to_phoneno, String from_phoneno)
        {
            // Same silent-return gate; a message dropped here is neither logged nor recorded.
            if (!IS_CONNECTED)
            {
                return;
            }

            // LOCK blocks every send; the call is only logged as a debug message and returns
            // before any native call or database write.
            if (Variables.SMSSendingStatus.Equals(EnumVars.SMS_SENDING_STATUS.LOCK))
            {
                Logger.WriteDebugLog(typeof(MUC), "SMSSending is locked");
                return;
            }

            // A send already marked SENDING blocks this one, so at most one message is sent until
            // the status leaves SENDING. The debug log includes the target number of the message
            // that was dropped.
            if (Variables.SMSSendingStatus.Equals(EnumVars.SMS_SENDING_STATUS.SENDING))
            {
                Logger.WriteDebugLog(typeof(MUC), "SMSSending is on running >>>>" + to_phoneno);
                return;
            }

            // Arguments are reordered to the native order (to, message, from). The native return
            // value is ignored, so the status below changes to SENDING even if the call failed.
            muc_cmd_message_send_r(_currentID, to_phoneno, msg, from_phoneno);
            // Nothing in this class sets the status back from SENDING, so later calls stop at the
            // check above until the status is changed elsewhere.
            Variables.SMSSendingStatus = EnumVars.SMS_SENDING_STATUS.SENDING;
            //DBLog 등록 처리

            CallLog calllog = new CallLog();
            //5자리 미만이면 대표번호
            if (to_phoneno.Length < 5)
            {
                // Length counts every character, including hyphens. For example, "1234" has length
                // 4 and gets 1, while "123-4" has length 5 and gets 2 even though it has only four
                // digits.
                calllog.CALL_DIAL = 1;
            }
            else
            {
                calllog.CALL_DIAL = 2;
            }
            // CALL_DIR, CALL_STATUS and CALL_TYPE are the same fixed values for every message sent
            // from here; CALL_STATUS is written as the integer value of CALL_STATUS.IDLE.
            calllog.CALL_DIR = 1;
            calllog.CALL_STATUS = (int)EnumVars.CALL_STATUS.IDLE;
            calllog.CALL_TYPE = 2;
            // DateTime.Now is read separately for each of the three timestamps, so they can differ
            // by a few ticks; all three are local time.
            calllog.CDATE = DateTime.Now;
            calllog.START_DATE = DateTime.Now;
            calllog.END_DATE = DateTime.Now;
            // The message body is stored exactly as sent.
            calllog.SMS_MSG = msg;
            // Hyphens are removed first and surrounding whitespace trimmed afterward, so " 12-34 "
            // becomes "1234". Other separators are kept.
            calllog.PEER_ID = to_phoneno.Replace("-", "").Trim();
            // GUBUN is copied from the record's own MAKE_GUBUN property.
            calllog.GUBUN = calllog.MAKE_GUBUN;

            // The call-log service is read from the shared Variables holder; any exception it
            // throws reaches the caller after the SMS has already gone to the native library.
            Variables.CallLogService.RegistCallLog(calllog);

            // Placeholders are used out of order, so the line reads "Send : <from> === ><to> :::::
            // <msg>".
            Logger.WriteDebugLog(typeof(MUC), String.Format("Send : {2} === >{1} ::::: {0}", msg, to_phoneno, from_phoneno));
        }

        /// <summary>
        /// 전화 회의
        /// </summary>
        public static void Cmd_conference()
        {
            // Same silent-return gate.
            if (!IS_CONNECTED)
            {
                return;
            }

            // The control id is passed in the extern's single integer parameter.
            muc_cmd_conference_r(_currentID);
        }
        #endregion

        /// <summary>
        /// MAC주소를 가져오는 메소드
        /// </summary>
        /// <returns></returns>
        [System.Runtime.ExceptionServices.HandleProcessCorruptedStateExceptions]
        public static String Cmd_Get_MacAddr()
        {
            // Returns String.Empty rather than null when not connected.
            if (!IS_CONNECTED)
            {
                return String.Empty;
            }

            // The capacity of 1024 sets how many characters the native call may write into the
            // ANSI buffer.
            StringBuilder stringBuilder = new StringBuilder(1024);

            // The native return value is ignored; if nothing is written, the method returns an
            // empty string.
            muc_get_mac_addr_r(_currentID, stringBuilder);

            return stringBuilder.ToString();
        }

        /// <summary>
        /// 전체 전화번호를 요청
        /// </summary>
        public static void Cmd_Get_PhoneFullNo()
        {
            // Same silent-return gate.
            if (!IS_CONNECTED)
            {
                return;
            }

            // Returns nothing to the caller; the full number can only arrive through the
            // phoneno_full callback, which the installed handler only logs.
            muc_get_phoneno_full_r(_currentID);
        }

        /// <summary>
        /// CRM 사용 설정을 요청한다.
        /// </summary>
        public static void Cmd_Get_Crm_Enable()
        {
            // Same silent-return gate.
            if (!IS_CONNECTED)
            {
                return;
            }

            // Only a request is sent here; the CRM type, status and domain appear only in the
            // parameters of the get_cfg_crm_enable callback.
            muc_get_crm_enable_r(_currentID);
        }

        /// <summary>
        /// CRM 사용 설정을 변경한다.
        /// </summary>
        public static void Cmd_Set_Crm_Enable(String crm_type, String crm_status, String domain)
        {
            // Same silent-return gate.
            if (!IS_CONNECTED)
            {
                return;
            }

            // The three strings are sent in the order they are received, with no validation.
            muc_set_crm_enable_r(_currentID, crm_type, crm_status, domain);
        }

        /// <summary>
        /// 시드키를 요청한다.
        /// </summary>
        public static void Cmd_Get_SeedKey()
        {
            // Same silent-return gate.
            if (!IS_CONNECTED)
            {
                return;
            }

            // The seed-key callback carries only a return code, so the key text Cmd_Set_Password
            // needs must be obtained by the caller some other way.
            muc_seed_key_request_r(_currentID);
        }

        /// <summary>
        /// 비밀번호를 변경한다.
        /// </summary>
        public static void Cmd_Set_Password(String seedKey, String newPassword)
        {
            // Same silent-return gate.
            if (!IS_CONNECTED)
            {
                return;
            }

            // The seed key and new password are sent as plain strings in this order; the result
            // arrives through the set_cfg_user_pw callback.
            muc_set_user_pw_r(_currentID, seedKey, newPassword);
        }

        /// <summary>
        /// Runs in two phases: first every callback field is assigned a handler, then every field
        /// is passed to its set_cb_ function. Registration must come after assignment because each
        /// set_cb_ call reads its field, and a field still null would be marshaled as a null
        /// function pointer. Calling this method again creates new delegates and registers them,
        /// which replaces the earlier ones in both the fields and the library.
        /// </summary>
        public static void MUCBinding()
        {
            /*
                C++에서 보내는 데이터를 리스너 형태로 접속하여 바인딩
             */
            //시스템 등록시 tm_wait_regis_ack 에의하여 응답을 받음
            cb_event_response_register_r = delegate (int ctrlid, int provider_type, int server_type, int ret_code)
            {
                // Every handler in this method follows the same pattern: it writes one debug line
                // with the callback name and control id, then returns ctrlid. None of them store
                // their other arguments or change IS_CONNECTED. In this one, provider_type,
                // server_type and ret_code are not logged.
                Logger.WriteDebugLog(typeof(MUC), "MUC >>> event_response_register_r :::" + ctrlid);
                return ctrlid;
            };

            //QueryAlive요청시 응답을 받음
            cb_event_response_queryalive_r = delegate (int ctrlid, String str_ipaddr, String str_phone_no, String str_time, int ret_code)
            {
                // The IP address, phone number, time and return code in the reply are dropped;
                // only the control id reaches the log.
                Logger.WriteDebugLog(typeof(MUC), "MUC >>> event_response_queryalive_r :::" + ctrlid);
                return ctrlid;
            };

            // Identical to the plain queryalive handler except for the logged name, which is the
            // only way to tell in the log which query variant replied.
            cb_event_response_queryalive_mac_r = delegate (int ctrlid, String str_ipaddr, String str_phone_no, String str_time, int ret_code)
            {
                Logger.WriteDebugLog(typeof(MUC), "MUC >>> event_response_queryalive_mac_r :::" + ctrlid);
                return ctrlid;
            };

            cb_event_response_queryalive_ipaddr_r = delegate (int ctrlid, String str_ipaddr, String str_phone_no, String str_time, int ret_code)
            {
                Logger.WriteDebugLog(typeof(MUC), "MUC >>> event_response_queryalive_ipaddr_r :::" + ctrlid);
                return ctrlid;
            };

            cb_event_response_queryalive_phoneno_r = delegate (int ctrlid, String str_ipaddr, String str_phone_no, String str_time, int ret_code)
            {
                Logger.WriteDebugLog(typeof(MUC), "MUC >>> event_response_queryalive_phoneno_r :::" + ctrlid);
                return ctrlid;
            };

            // ret_code is not logged, so a failed unregister looks the same in the log as a
            // successful one.
            cb_event_response_unregister_r = delegate (int ctrlid, int ret_code)
            {
                Logger.WriteDebugLog(typeof(MUC), "MUC >>> event_response_unregister_r :::" + ctrlid);
                return ctrlid;
            };

            // The session id and dial string are not recorded, so the log cannot show which call
            // was busy.
            cb_event_notify_busy_r = delegate (int ctrlid, int session_id, String dial_str)
            {
                Logger.WriteDebugLog(typeof(MUC), "MUC >>> event_notify_busy_r :::" + ctrlid);
                return ctrlid;
            };

            // The same applies to dialing, earlymedia and talk: only the event name and the
            // control id are logged.
            cb_event_notify_dialing_r = delegate (int ctrlid, int sessio_id, String dial_str)
            {
                Logger.WriteDebugLog(typeof(MUC), "MUC >>> event_notify_dialing_r :::" + ctrlid);
                return ctrlid;
            };

            cb_event_notify_earlymedia_r = delegate (int ctrlid, int session_id, String dial_str)
            {
                Logger.WriteDebugLog(typeof(MUC), "MUC >>> event_notify_earlymedia_r :::" + ctrlid);
                return ctrlid;
            };

            cb_event_notify_talk_r = delegate (int ctrlid, int session_id, String dial_str)
            {
                Logger.WriteDebugLog(typeof(MUC), "MUC >>> event_notify_talk_r :::" + ctrlid);
                return ctrlid;
            };

            // The three hold handlers (lhold, rhold and thold) are separate, so the log shows
            // which kind of hold was reported.
            cb_event_notify_lhold_r = delegate (int ctrlid, int session_id, String dial_str)
            {
                Logger.WriteDebugLog(typeof(MUC), "MUC >>> event_notify_lhold_r :::" + ctrlid);
                return ctrlid;
            };

            cb_event_notify_rhold_r = delegate (int ctrlid, int session_id, String dial_str)
            {
                Logger.WriteDebugLog(typeof(MUC), "MUC >>> event_notify_rhold_r :::" + ctrlid);
                return ctrlid;
            };

            cb_event_notify_thold_r = delegate (int ctrlid, int session_id, String dial_str)
            {
                Logger.WriteDebugLog(typeof(MUC), "MUC >>> event_notify_thold_r :::" + ctrlid);
                return ctrlid;
            };

            // Mute and unmute notifications carry only the control id, which is all that
            // Cmd_Mute's single-command design gives back.
            cb_event_notify_mute_r = delegate (int ctrlid)
            {
                Logger.WriteDebugLog(typeof(MUC), "MUC >>> event_notify_mute_r :::" + ctrlid);
                return ctrlid;
            };

            cb_event_notify_unmute_r = delegate (int ctrlid)
            {
                Logger.WriteDebugLog(typeof(MUC), "MUC >>> event_notify_unmute_r :::" + ctrlid);
                return ctrlid;
            };

            // Disconnect notifications are only logged; Cmd_Disconnect's return value is the only
            // disconnect data this class passes to callers.
            cb_event_notify_disconnect_r = delegate (int ctrlid, int session_id, String dial_str)
            {
                Logger.WriteDebugLog(typeof(MUC), "MUC >>> event_notify_disconnect_r :::" + ctrlid);
                return ctrlid;
            };

            cb_event_notify_2nd_receive_r = delegate (int ctrlid, int session_id, String dial_str)
            {
                Logger.WriteDebugLog(typeof(MUC), "MUC >>> event_notify_2nd_receive_r :::" + ctrlid);
                return ctrlid;
            };

            cb_event_notify_restrict_dial_r = delegate (int ctrlid)
            {
                Logger.WriteDebugLog(typeof(MUC), "MUC >>> event_notify_restrict_dial_r :::" + ctrlid);
                return ctrlid;
            };

            // ret_code for the outgoing call attempt started by Cmd_Dial is not logged.
            cb_event_response_invite_send_r = delegate (int ctrlid, String dial_str, int ret_code)
            {
                Logger.WriteDebugLog(typeof(MUC), "MUC >>> event_response_invite_send_r :::" + ctrlid);
                return ctrlid;
            };

            cb_event_response_invite_receive_r = delegate (int ctrlid, int session_id, String dial_str, int ret_code)
            {
                Logger.WriteDebugLog(typeof(MUC), "MUC >>> event_response_invite_receive_r :::" + ctrlid);
                return ctrlid;
            };

            cb_event_response_invite_hold_r = delegate (int ctrlid, int ret_code)
            {
                Logger.WriteDebugLog(typeof(MUC), "MUC >>> event_response_invite_hold_r :::" + ctrlid);
                return ctrlid;
            };

            cb_event_response_invite_mute_r = delegate (int ctrlid, int ret_code)
            {
                Logger.WriteDebugLog(typeof(MUC), "MUC >>> event_response_invite_mute_r :::" + ctrlid);
                return ctrlid;
            };

            cb_event_response_invite_transfer_r = delegate (int ctrlid, int ret_code)
            {
                Logger.WriteDebugLog(typeof(MUC), "MUC >>> event_response_invite_transfer_r :::" + ctrlid);
                return ctrlid;
            };

            cb_event_response_invite_3way_r = delegate (int ctrlid, int ret_code)
            {
                Logger.WriteDebugLog(typeof(MUC), "MUC >>> event_response_invite_3way_r :::" + ctrlid);
                return ctrlid;
            };

            cb_event_response_invite_transfer_blind_r = delegate (int ctrlid, int ret_code)
            {
                Logger.WriteDebugLog(typeof(MUC), "MUC >>> event_response_invite_transfer_blind_r :::" + ctrlid);
                return ctrlid;
            };

            // The register/unregister and SMS-register notifications that follow neither log nor
            // store the registration state.
            cb_event_notify_callreg_r = delegate (int ctrlid)
            {
                Logger.WriteDebugLog(typeof(MUC), "MUC >>> event_notify_callreg_r :::" + ctrlid);
                return ctrlid;
            };

            cb_event_notify_callunreg_r = delegate (int ctrlid)
            {
                Logger.WriteDebugLog(typeof(MUC), "MUC >>> event_notify_callunreg_r :::" + ctrlid);
                return ctrlid;
            };

            // str_ipaddr is not logged, so the log does not show which address was unregistered.
            cb_event_notify_unregisted_r = delegate (int ctrlid, String str_ipaddr)
            {
                Logger.WriteDebugLog(typeof(MUC), "MUC >>> event_notify_unregisted_r :::" + ctrlid);
                return ctrlid;
            };

            cb_event_notify_smsreg_r = delegate (int ctrlid)
            {
                Logger.WriteDebugLog(typeof(MUC), "MUC >>> event_notify_smsreg_r :::" + ctrlid);
                return ctrlid;
            };

            cb_event_notify_smsunreg_r = delegate (int ctrlid)
            {
                Logger.WriteDebugLog(typeof(MUC), "MUC >>> event_notify_smsunreg_r :::" + ctrlid);
                return ctrlid;
            };

            cb_event_notify_idle_r = delegate (int ctrlid)
            {
                Logger.WriteDebugLog(typeof(MUC), "MUC >>> event_notify_idle_r :::" + ctrlid);
                return ctrlid;
            };

            cb_event_notify_3way_r = delegate (int ctrlid, String dial_str1, String dial_str2)
            {
                Logger.WriteDebugLog(typeof(MUC), "MUC >>> event_notify_3way_r :::" + ctrlid);
                return ctrlid;
            };

            cb_event_notify_mwi_r = delegate (int ctrlid)
            {
                Logger.WriteDebugLog(typeof(MUC), "MUC >>> event_notify_mwi_r :::" + ctrlid);
                return ctrlid;
            };

            // Neither the msg_ok nor the msg_error handler changes Variables.SMSSendingStatus, so
            // these callbacks do not release the SENDING state set by Cmd_message_send.
            cb_event_notify_msg_ok_r = delegate (int ctrlid, String dial_str, String sms_msg)
            {
                Logger.WriteDebugLog(typeof(MUC), "MUC >>> event_notify_msg_ok_r :::" + ctrlid);
                return ctrlid;
            };

            cb_event_notify_msg_error_r = delegate (int ctrlid, String dial_str, String sms_msg)
            {
                Logger.WriteDebugLog(typeof(MUC), "MUC >>> event_notify_msg_error_r :::" + ctrlid);
                return ctrlid;
            };

            cb_event_notify_sysbootup_r = delegate (int ctrlid)
            {
                Logger.WriteDebugLog(typeof(MUC), "MUC >>> event_notify_sysbootup_r :::" + ctrlid);
                return ctrlid;
            };

            cb_event_notify_sysreboot_r = delegate (int ctrlid)
            {
                Logger.WriteDebugLog(typeof(MUC), "MUC >>> event_notify_sysreboot_r :::" + ctrlid);
                return ctrlid;
            };

            // The IP-duplicate notification is only logged at debug level; no flag or UI state
            // changes.
            cb_event_notify_ip_duplicate_r = delegate (int ctrlid)
            {
                Logger.WriteDebugLog(typeof(MUC), "MUC >>> event_notify_ip_duplicate_r :::" + ctrlid);
                return ctrlid;
            };

            cb_event_notify_dnd_r = delegate (int ctrlid, String dnd_mode)
            {
                Logger.WriteDebugLog(typeof(MUC), "MUC >>> event_notify_dnd_r :::" + ctrlid);
                return ctrlid;
            };

            cb_event_notify_offhook_r = delegate (int ctrlid)
            {
                Logger.WriteDebugLog(typeof(MUC), "MUC >>> event_notify_offhook_r :::" + ctrlid);
                return ctrlid;
            };

            cb_event_notify_onhook_r = delegate (int ctrlid)
            {
                Logger.WriteDebugLog(typeof(MUC), "MUC >>> event_notify_onhook_r :::" + ctrlid);
                return ctrlid;
            };

            // rtp_codec and ret_code for recording commands from Cmd_Record are not logged.
            cb_event_response_recording_r = delegate (int ctrlid, String rtp_codec, int ret_code)
            {
                Logger.WriteDebugLog(typeof(MUC), "MUC >>> event_response_recording_r :::" + ctrlid);
                return ctrlid;
            };

            cb_event_notify_recording_abort_r = delegate (int ctrlid, int session_id)
            {
                Logger.WriteDebugLog(typeof(MUC), "MUC >>> event_notify_recording_abort_r :::" + ctrlid);
                return ctrlid;
            };

            // The result, line id, session id, dial string, file name and message are all dropped
            // here; only the control id is logged.
            cb_event_notify_recording_complete_r = delegate (int ctrlid, int result, int line_id, int session_id, String dial_str, String recording_filename, String msg)
            {
                Logger.WriteDebugLog(typeof(MUC), "MUC >>> event_notify_recording_complete_r :::" + ctrlid);
                return ctrlid;
            };

            cb_event_notify_sndplay_complete_r = delegate (int ctrlid, int result, String dial_str, String filename, int play_length, int file_length)
            {
                Logger.WriteDebugLog(typeof(MUC), "MUC >>> event_notify_sndplay_complete_r :::" + ctrlid);
                return ctrlid;
            };

            // No CallLog row is created from this callback, so calls reported by the library are
            // not written to the call-log service by this class.
            cb_event_notify_calllog_r = delegate (int ctrlid, String local_dial, String remote_dial, String display_name, int in_out_state, int connect_yn, UInt32 start_time, UInt32 end_time)
            {
                Logger.WriteDebugLog(typeof(MUC), "MUC >>> event_notify_calllog_r :::" + ctrlid);
                return ctrlid;
            };

            // The get-config handlers for CFA, DND and the audio levels log only the control id,
            // not the value reported back.
            cb_event_response_get_cfg_cfa_r = delegate (int ctrlid, String str_value, int value, int no_answer_time, int ret_code)
            {
                Logger.WriteDebugLog(typeof(MUC), "MUC >>> event_response_get_cfg_cfa_r :::" + ctrlid);
                return ctrlid;
            };

            cb_event_response_get_cfg_dnd_r = delegate (int ctrlid, int value, int ret_code)
            {
                Logger.WriteDebugLog(typeof(MUC), "MUC >>> event_response_get_cfg_dnd_r :::" + ctrlid);
                return ctrlid;
            };

            cb_event_response_get_cfg_ringtone_level_r = delegate (int ctrlid, int value, int ret_code)
            {
                Logger.WriteDebugLog(typeof(MUC), "MUC >>> event_response_get_cfg_ringtone_level_r :::" + ctrlid);
                return ctrlid;
            };

            cb_event_response_get_cfg_handset_level_r = delegate (int ctrlid, int value, int ret_code)
            {
                Logger.WriteDebugLog(typeof(MUC), "MUC >>> event_response_get_cfg_handset_level_r :::" + ctrlid);
                return ctrlid;
            };

            cb_event_response_get_cfg_headset_level_r = delegate (int ctrlid, int value, int ret_code)
            {
                Logger.WriteDebugLog(typeof(MUC), "MUC >>> event_response_get_cfg_headset_level_r :::" + ctrlid);
                return ctrlid;
            };

            cb_event_response_get_cfg_speaker_level_r = delegate (int ctrlid, int value, int ret_code)
            {
                Logger.WriteDebugLog(typeof(MUC), "MUC >>> event_response_get_cfg_speaker_level_r :::" + ctrlid);
                return ctrlid;
            };

            // This handler is assigned after the get-config handlers, but assignment order does
            // not matter because all registration happens after every field is set.
            cb_event_notify_cfa_r = delegate (int ctrlid, String cfa_mode, String cfa_number)
            {
                Logger.WriteDebugLog(typeof(MUC), "MUC >>> event_notify_cfa_r :::" + ctrlid);
                return ctrlid;
            };

            cb_event_response_set_cfg_cfa_r = delegate (int ctrlid, String str_value, int value, int ret_code)
            {
                Logger.WriteDebugLog(typeof(MUC), "MUC >>> event_response_set_cfg_cfa_r :::" + ctrlid);
                return ctrlid;
            };

            cb_event_response_set_cfg_dnd_r = delegate (int ctrlid, int value, int ret_code)
            {
                Logger.WriteDebugLog(typeof(MUC), "MUC >>> event_response_set_cfg_dnd_r :::" + ctrlid);
                return ctrlid;
            };

            cb_event_response_set_cfg_ringtone_level_r = delegate (int ctrlid, int value, int ret_code)
            {
                Logger.WriteDebugLog(typeof(MUC), "MUC >>> event_response_set_cfg_ringtone_level_r :::" + ctrlid);
                return ctrlid;
            };

            cb_event_response_set_cfg_handset_level_r = delegate (int ctrlid, int value, int ret_code)
            {
                Logger.WriteDebugLog(typeof(MUC), "MUC >>> event_response_set_cfg_handset_level_r :::" + ctrlid);
                return ctrlid;
            };

            cb_event_response_set_cfg_headset_level_r = delegate (int ctrlid, int value, int ret_code)
            {
                Logger.WriteDebugLog(typeof(MUC), "MUC >>> event_response_set_cfg_headset_level_r :::" + ctrlid);
                return ctrlid;
            };

            cb_event_response_set_cfg_speaker_level_r = delegate (int ctrlid, int value, int ret_code)
            {
                Logger.WriteDebugLog(typeof(MUC), "MUC >>> event_response_set_cfg_speaker_level_r :::" + ctrlid);
                return ctrlid;
            };

            // The per-device integers for handset, headset and speaker are not logged.
            cb_event_response_get_status_audio_dev_list_r = delegate (int ctrlid, int handset, int headset, int speaker, int ret_code)
            {
                Logger.WriteDebugLog(typeof(MUC), "MUC >>> event_response_get_status_audio_dev_list_r :::" + ctrlid);
                return ctrlid;
            };

            cb_event_response_get_status_hook_r = delegate (int ctrlid, int audio_path, int hook_status, int ret_code)
            {
                Logger.WriteDebugLog(typeof(MUC), "MUC >>> event_response_get_status_hook_r :::" + ctrlid);
                return ctrlid;
            };

            cb_event_response_set_status_hook_r = delegate (int ctrlid, int audio_path, int hook_status, int ret_code)
            {
                Logger.WriteDebugLog(typeof(MUC), "MUC >>> event_response_set_status_hook_r :::" + ctrlid);
                return ctrlid;
            };

            cb_event_response_get_status_record_r = delegate (int ctrlid, int value, int ret_code)
            {
                Logger.WriteDebugLog(typeof(MUC), "MUC >>> event_response_get_status_record_r :::" + ctrlid);
                return ctrlid;
            };

            cb_event_response_get_status_pickup_r = delegate (int ctrlid, int value, int ret_code)
            {
                Logger.WriteDebugLog(typeof(MUC), "MUC >>> event_response_get_status_pickup_r :::" + ctrlid);
                return ctrlid;
            };

            cb_event_response_get_status_transfer_r = delegate (int ctrlid, int value, int ret_code)
            {
                Logger.WriteDebugLog(typeof(MUC), "MUC >>> event_response_get_status_transfer_r :::" + ctrlid);
                return ctrlid;
            };

            cb_event_response_get_status_3way_r = delegate (int ctrlid, int value, int ret_code)
            {
                Logger.WriteDebugLog(typeof(MUC), "MUC >>> event_response_get_status_3way_r :::" + ctrlid);
                return ctrlid;
            };

            cb_event_response_get_status_cfa_r = delegate (int ctrlid, int value, int ret_code)
            {
                Logger.WriteDebugLog(typeof(MUC), "MUC >>> event_response_get_status_cfa_r :::" + ctrlid);
                return ctrlid;
            };

            // The response handlers for sound play, ack, decline, bye, DTMF and message all ignore
            // ret_code.
            cb_event_response_sndplay_r = delegate (int ctrlid, int ret_code)
            {
                Logger.WriteDebugLog(typeof(MUC), "MUC >>> event_response_sndplay_r :::" + ctrlid);
                return ctrlid;
            };

            cb_event_response_ack_r = delegate (int ctrlid, int ret_code)
            {
                Logger.WriteDebugLog(typeof(MUC), "MUC >>> event_response_ack_r :::" + ctrlid);
                return ctrlid;
            };

            cb_event_response_decline_r = delegate (int ctrlid, int ret_code)
            {
                Logger.WriteDebugLog(typeof(MUC), "MUC >>> event_response_decline_r :::" + ctrlid);
                return ctrlid;
            };

            cb_event_response_bye_r = delegate (int ctrlid, int ret_code)
            {
                Logger.WriteDebugLog(typeof(MUC), "MUC >>> event_response_bye_r :::" + ctrlid);
                return ctrlid;
            };

            cb_event_response_dtmf_r = delegate (int ctrlid, String dtmf, int ret_code)
            {
                Logger.WriteDebugLog(typeof(MUC), "MUC >>> event_response_dtmf_r :::" + ctrlid);
                return ctrlid;
            };

            cb_event_response_message_r = delegate (int ctrlid, int ret_code)
            {
                Logger.WriteDebugLog(typeof(MUC), "MUC >>> event_response_message_r :::" + ctrlid);
                return ctrlid;
            };

            // cmd and subcmd identify which request timed out but are not logged, so the log entry
            // alone does not show which command timed out.
            cb_event_event_send_timeout_r = delegate (int ctrlid, int cmd, int subcmd)
            {
                Logger.WriteDebugLog(typeof(MUC), "MUC >>> event_event_send_timeout_r :::" + ctrlid);
                return ctrlid;
            };

            cb_event_event_timeout_r = delegate (int ctrlid, int ret_code)
            {
                Logger.WriteDebugLog(typeof(MUC), "MUC >>> event_event_timeout_r :::" + ctrlid);
                return ctrlid;
            };

            // The incoming message text, sender and message id are all dropped by this handler.
            cb_event_event_message_r = delegate (int ctrlid, String str_msg, String dial_str, String sms_id, int ret_code)
            {
                Logger.WriteDebugLog(typeof(MUC), "MUC >>> event_event_message_r :::" + ctrlid);
                return ctrlid;
            };

            cb_event_event_initialize_r = delegate (int ctrlid, int ret_code)
            {
                // The logged text is event_initialize_r, not the field name, so searches of the
                // log should use that text.
                Logger.WriteDebugLog(typeof(MUC), "MUC >>> event_initialize_r :::" + ctrlid);
                return ctrlid;
            };

            cb_event_response_get_cfg_phoneno_full_r = delegate (int ctrlid, String phoneno_full, int ret_code)
            {
                // Log texts from here on use the response_ names without the event_ prefix.
                Logger.WriteDebugLog(typeof(MUC), "MUC >>> response_get_cfg_phoneno_full_r :::" + ctrlid);
                return ctrlid;
            };

            cb_event_response_get_cfg_crm_enable_r = delegate (int ctrlid, String crm_type, String crm_status, String domain, int ret_code)
            {
                Logger.WriteDebugLog(typeof(MUC), "MUC >>> response_get_cfg_crm_enable_r :::" + ctrlid);
                return ctrlid;
            };

            // 비밀번호 변경 Call back
            // ret_code 인 경우 wait_ack
            // 1은 이미 설정해 놓은 비밀번호가 존재해 변경하지 못한다는 의미
            // -1은 오류
            cb_event_response_set_cfg_user_pw_r = delegate (int ctrlid, int ret_code)
            {
                // ret_code is not logged, so the outcome of a password change is not visible in
                // the log.
                Logger.WriteDebugLog(typeof(MUC), "MUC >>> response_set_cfg_user_pw_r :::" + ctrlid);
                return ctrlid;
            };

            cb_event_response_seed_key_r = delegate (int ctrlid, int ret_code)
            {
                // Logs only the control id; the seed key request's ret_code is dropped.
                Logger.WriteDebugLog(typeof(MUC), "MUC >>> response_seed_key_r :::" + ctrlid);
                return ctrlid;
            };

            // Assigned after the password and seed-key handlers, unlike the declaration order;
            // this is harmless because registration starts only below.
            cb_event_response_set_cfg_crm_enable_r = delegate (int ctrlid, String crm_type, String crm_status, String domain, int ret_code)
            {
                Logger.WriteDebugLog(typeof(MUC), "MUC >>> response_set_cfg_crm_enable_r :::" + ctrlid);
                return ctrlid;
            };

            // From here on every field has been assigned, so each registration passes a non-null
            // delegate. The delegates stay reachable through their static fields after this method
            // returns.
            set_cb_event_response_queryalive_r(cb_event_response_queryalive_r);
            set_cb_event_response_queryalive_mac_r(cb_event_response_queryalive_mac_r);
            set_cb_event_response_queryalive_ipaddr_r(cb_event_response_queryalive_ipaddr_r);
            set_cb_event_response_queryalive_phoneno_r(cb_event_response_queryalive_phoneno_r);
            set_cb_event_response_unregister_r(cb_event_response_unregister_r);
            set_cb_event_notify_busy_r(cb_event_notify_busy_r);
            // The register handler is registered after the unregister and busy handlers; the order
            // of registration calls does not change which handler receives which event.
            set_cb_event_response_register_r(cb_event_response_register_r);
            set_cb_event_notify_dialing_r(cb_event_notify_dialing_r);
            set_cb_event_notify_earlymedia_r(cb_event_notify_earlymedia_r);
            set_cb_event_notify_talk_r(cb_event_notify_talk_r);
            set_cb_event_notify_lhold_r(cb_event_notify_lhold_r);
            set_cb_event_notify_rhold_r(cb_event_notify_rhold_r);
            set_cb_event_notify_thold_r(cb_event_notify_thold_r);
            set_cb_event_notify_mute_r(cb_event_notify_mute_r);
            set_cb_event_notify_unmute_r(cb_event_notify_unmute_r);
            set_cb_event_notify_disconnect_r(cb_event_notify_disconnect_r);
            set_cb_event_notify_2nd_receive_r(cb_event_notify_2nd_receive_r);
            set_cb_event_notify_restrict_dial_r(cb_event_notify_restrict_dial_r);
            set_cb_event_response_invite_send_r(cb_event_response_invite_send_r);
            set_cb_event_response_invite_receive_r(cb_event_response_invite_receive_r);
            set_cb_event_response_invite_hold_r(cb_event_response_invite_hold_r);
            set_cb_event_response_invite_mute_r(cb_event_response_invite_mute_r);
            set_cb_event_response_invite_transfer_r(cb_event_response_invite_transfer_r);
            set_cb_event_response_invite_3way_r(cb_event_response_invite_3way_r);
            set_cb_event_response_invite_transfer_blind_r(cb_event_response_invite_transfer_blind_r);
            set_cb_event_notify_callreg_r(cb_event_notify_callreg_r);
            set_cb_event_notify_callunreg_r(cb_event_notify_callunreg_r);
            set_cb_event_notify_unregisted_r(cb_event_notify_unregisted_r);
            set_cb_event_notify_smsreg_r(cb_event_notify_smsreg_r);
            set_cb_event_notify_smsunreg_r(cb_event_notify_smsunreg_r);
            set_cb_event_notify_idle_r(cb_event_notify_idle_r);
            set_cb_event_notify_3way_r(cb_event_notify_3way_r);
            set_cb_event_notify_mwi_r(cb_event_notify_mwi_r);
            set_cb_event_notify_msg_ok_r(cb_event_notify_msg_ok_r);
            set_cb_event_notify_msg_error_r(cb_event_notify_msg_error_r);
            set_cb_event_notify_sysbootup_r(cb_event_notify_sysbootup_r);
            set_cb_event_notify_sysreboot_r(cb_event_notify_sysreboot_r);
            set_cb_event_notify_ip_duplicate_r(cb_event_notify_ip_duplicate_r);
            set_cb_event_notify_cfa_r(cb_event_notify_cfa_r);
            set_cb_event_notify_dnd_r(cb_event_notify_dnd_r);
            set_cb_event_notify_offhook_r(cb_event_notify_offhook_r);
            set_cb_event_notify_onhook_r(cb_event_notify_onhook_r);
            set_cb_event_notify_recording_abort_r(cb_event_notify_recording_abort_r);
            set_cb_event_notify_recording_complete_r(cb_event_notify_recording_complete_r);
            set_cb_event_notify_sndplay_complete_r(cb_event_notify_sndplay_complete_r);
            set_cb_event_notify_calllog_r(cb_event_notify_calllog_r);
            set_cb_event_response_get_cfg_cfa_r(cb_event_response_get_cfg_cfa_r);
            set_cb_event_response_get_cfg_dnd_r(cb_event_response_get_cfg_dnd_r);
            set_cb_event_response_get_cfg_ringtone_level_r(cb_event_response_get_cfg_ringtone_level_r);
            set_cb_event_response_get_cfg_handset_level_r(cb_event_response_get_cfg_handset_level_r);
            set_cb_event_response_get_cfg_headset_level_r(cb_event_response_get_cfg_headset_level_r);
            set_cb_event_response_get_cfg_speaker_level_r(cb_event_response_get_cfg_speaker_level_r);
            set_cb_event_response_set_cfg_cfa_r(cb_event_response_set_cfg_cfa_r);
            set_cb_event_response_set_cfg_dnd_r(cb_event_response_set_cfg_dnd_r);
            set_cb_event_response_set_cfg_ringtone_level_r(cb_event_response_set_cfg_ringtone_level_r);
            set_cb_event_response_set_cfg_handset_level_r(cb_event_response_set_cfg_handset_level_r);
            set_cb_event_response_set_cfg_headset_level_r(cb_event_response_set_cfg_headset_level_r);
            set_cb_event_response_set_cfg_speaker_level_r(cb_event_response_set_cfg_speaker_level_r);
            set_cb_event_response_get_status_audio_dev_list_r(cb_event_response_get_status_audio_dev_list_r);
            set_cb_event_response_get_status_hook_r(cb_event_response_get_status_hook_r);
            set_cb_event_response_set_status_hook_r(cb_event_response_set_status_hook_r);
            set_cb_event_response_get_status_record_r(cb_event_response_get_status_record_r);
            set_cb_event_response_get_status_pickup_r(cb_event_response_get_status_pickup_r);
            set_cb_event_response_get_status_transfer_r(cb_event_response_get_status_transfer_r);
            set_cb_event_response_get_status_3way_r(cb_event_response_get_status_3way_r);
            set_cb_event_response_get_status_cfa_r(cb_event_response_get_status_cfa_r);
            set_cb_event_response_sndplay_r(cb_event_response_sndplay_r);
            set_cb_event_response_recording_r(cb_event_response_recording_r);
            set_cb_event_response_ack_r(cb_event_response_ack_r);
            set_cb_event_response_decline_r(cb_event_response_decline_r);
            set_cb_event_response_bye_r(cb_event_response_bye_r);
            set_cb_event_response_dtmf_r(cb_event_response_dtmf_r);
            set_cb_event_response_message_r(cb_event_response_message_r);
            set_cb_event_event_send_timeout_r(cb_event_event_send_timeout_r);
            set_cb_event_event_timeout_r(cb_event_event_timeout_r);
            set_cb_event_event_message_r(cb_event_event_message_r);
            // The field named cb_event_event_initialize_r is registered through
            // set_cb_event_event_initialize_r, even though its delegate type is
            // event_initialize_r.
            set_cb_event_event_initialize_r(cb_event_event_initialize_r);
            set_cb_event_response_get_cfg_phoneno_full_r(cb_event_response_get_cfg_phoneno_full_r);
            set_cb_event_response_get_cfg_crm_enable_r(cb_event_response_get_cfg_crm_enable_r);
            set_cb_event_response_set_cfg_crm_enable_r(cb_event_response_set_cfg_crm_enable_r);
            set_cb_event_response_set_cfg_user_pw_r(cb_event_response_set_cfg_user_pw_r);
            // Registration ends with the seed-key handler; any callback field added to this class
            // needs both an assignment above and a matching set_cb_ call here.
            set_cb_event_response_seed_key_r(cb_event_response_seed_key_r);

        }
    }
}
