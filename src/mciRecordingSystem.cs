#region Using Directives

using System;
using System.Collections;
using System.Runtime.InteropServices;
using System.Security;
using System.Text;


#endregion Using Directives

namespace Velneto.RISr2.mciRecodingSystem
{
    /// <summary>
    /// IP Class mciRecordingSystem.
    /// </summary>
    public class mciRecordingSystem: DictationControl.IRecordingSystem
    {
        #region Constructors

        #endregion Constructors

        #region Public enums
        /// <summary>
        /// Enum MCIERR
        /// </summary>
        public enum MCIERR : long
        {
            /// <summary>
            /// MCIERR_BASE = 256
            /// </summary>
            MCIERR_BASE		= 256,
            /// <summary>
            /// MCIERR_INVALID_DEVICE_ID = MCIERR_BASE + 1
            /// </summary>
            MCIERR_INVALID_DEVICE_ID	= MCIERR_BASE + 1,
            /// <summary>
            /// MCIERR_UNRECOGNIZED_KEYWORD = MCIERR_BASE + 3
            /// </summary>
            MCIERR_UNRECOGNIZED_KEYWORD	= MCIERR_BASE + 3,
            /// <summary>
            /// MCIERR_UNRECOGNIZED_COMMAND = MCIERR_BASE + 5
            /// </summary>
            MCIERR_UNRECOGNIZED_COMMAND	= MCIERR_BASE + 5,
            /// <summary>
            /// MCIERR_HARDWARE = MCIERR_BASE + 6
            /// </summary>
            MCIERR_HARDWARE				= MCIERR_BASE + 6,
            /// <summary>
            /// MCIERR_INVALID_DEVICE_NAME = MCIERR_BASE + 7
            /// </summary>
            MCIERR_INVALID_DEVICE_NAME	= MCIERR_BASE + 7,
            /// <summary>
            /// MCIERR_OUT_OF_MEMORY = MCIERR_BASE + 8
            /// </summary>
            MCIERR_OUT_OF_MEMORY		= MCIERR_BASE + 8,
            /// <summary>
            /// MCIERR_DEVICE_OPEN = MCIERR_BASE + 9
            /// </summary>
            MCIERR_DEVICE_OPEN			= MCIERR_BASE + 9,
            /// <summary>
            /// MCIERR_CANNOT_LOAD_DRIVER = MCIERR_BASE + 10
            /// </summary>
            MCIERR_CANNOT_LOAD_DRIVER	= MCIERR_BASE + 10,
            /// <summary>
            /// MCIERR_MISSING_COMMAND_STRING = MCIERR_BASE + 11
            /// </summary>
            MCIERR_MISSING_COMMAND_STRING = MCIERR_BASE + 11,
            /// <summary>
            /// MCIERR_PARAM_OVERFLOW = MCIERR_BASE + 12
            /// </summary>
            MCIERR_PARAM_OVERFLOW		= MCIERR_BASE + 12,
            /// <summary>
            /// MCIERR_MISSING_STRING_ARGUMENT = MCIERR_BASE + 13
            /// </summary>
            MCIERR_MISSING_STRING_ARGUMENT = MCIERR_BASE + 13,
            /// <summary>
            /// MCIERR_BAD_INTEGER = MCIERR_BASE + 14
            /// </summary>
            MCIERR_BAD_INTEGER			= MCIERR_BASE + 14,
            /// <summary>
            /// MCIERR_PARSER_INTERNAL = MCIERR_BASE + 15
            /// </summary>
            MCIERR_PARSER_INTERNAL		= MCIERR_BASE + 15,
            /// <summary>
            /// MCIERR_DRIVER_INTERNAL = MCIERR_BASE + 16
            /// </summary>
            MCIERR_DRIVER_INTERNAL		= MCIERR_BASE + 16,
            /// <summary>
            /// MCIERR_MISSING_PARAMETER = MCIERR_BASE + 17
            /// </summary>
            MCIERR_MISSING_PARAMETER	= MCIERR_BASE + 17,
            /// <summary>
            /// MCIERR_UNSUPPORTED_FUNCTION = MCIERR_BASE + 18
            /// </summary>
            MCIERR_UNSUPPORTED_FUNCTION	= MCIERR_BASE + 18,
            /// <summary>
            /// MCIERR_FILE_NOT_FOUND = MCIERR_BASE + 19
            /// </summary>
            MCIERR_FILE_NOT_FOUND		= MCIERR_BASE + 19,
            /// <summary>
            /// MCIERR_DEVICE_NOT_READY = MCIERR_BASE + 20
            /// </summary>
            MCIERR_DEVICE_NOT_READY		= MCIERR_BASE + 20,
            /// <summary>
            /// MCIERR_INTERNAL = MCIERR_BASE + 21
            /// </summary>
            MCIERR_INTERNAL				= MCIERR_BASE + 21,
            /// <summary>
            /// MCIERR_DRIVER = MCIERR_BASE + 22
            /// </summary>
            MCIERR_DRIVER				= MCIERR_BASE + 22,
            /// <summary>
            /// MCIERR_CANNOT_USE_ALL = MCIERR_BASE + 23
            /// </summary>
            MCIERR_CANNOT_USE_ALL		= MCIERR_BASE + 23,
            /// <summary>
            /// MCIERR_MULTIPLE = MCIERR_BASE + 24
            /// </summary>
            MCIERR_MULTIPLE				= MCIERR_BASE + 24,
            /// <summary>
            /// MCIERR_EXTENSION_NOT_FOUND = MCIERR_BASE + 25
            /// </summary>
            MCIERR_EXTENSION_NOT_FOUND	= MCIERR_BASE + 25,
            /// <summary>
            /// MCIERR_OUTOFRANGE = MCIERR_BASE + 26
            /// </summary>
            MCIERR_OUTOFRANGE			= MCIERR_BASE + 26,
            /// <summary>
            /// MCIERR_FLAGS_NOT_COMPATIBLE = MCIERR_BASE + 28
            /// </summary>
            MCIERR_FLAGS_NOT_COMPATIBLE = MCIERR_BASE + 28,
            /// <summary>
            /// MCIERR_FILE_NOT_SAVED = MCIERR_BASE + 30
            /// </summary>
            MCIERR_FILE_NOT_SAVED		= MCIERR_BASE + 30,
            /// <summary>
            /// MCIERR_DEVICE_TYPE_REQUIRED = MCIERR_BASE + 31
            /// </summary>
            MCIERR_DEVICE_TYPE_REQUIRED = MCIERR_BASE + 31,
            /// <summary>
            /// MCIERR_DEVICE_LOCKED = MCIERR_BASE + 32
            /// </summary>
            MCIERR_DEVICE_LOCKED		= MCIERR_BASE + 32,
            /// <summary>
            /// MCIERR_DUPLICATE_ALIAS = MCIERR_BASE + 33
            /// </summary>
            MCIERR_DUPLICATE_ALIAS		= MCIERR_BASE + 33,
            /// <summary>
            /// MCIERR_BAD_CONSTANT = MCIERR_BASE + 34
            /// </summary>
            MCIERR_BAD_CONSTANT			= MCIERR_BASE + 34,
            /// <summary>
            /// MCIERR_MUST_USE_SHAREABLE = MCIERR_BASE + 35
            /// </summary>
            MCIERR_MUST_USE_SHAREABLE	= MCIERR_BASE + 35,
            /// <summary>
            /// MCIERR_MISSING_DEVICE_NAME = MCIERR_BASE + 36
            /// </summary>
            MCIERR_MISSING_DEVICE_NAME	= MCIERR_BASE + 36,
            /// <summary>
            /// MCIERR_BAD_TIME_FORMAT = MCIERR_BASE + 37
            /// </summary>
            MCIERR_BAD_TIME_FORMAT		= MCIERR_BASE + 37,
            /// <summary>
            /// MCIERR_NO_CLOSING_QUOTE = MCIERR_BASE + 38
            /// </summary>
            MCIERR_NO_CLOSING_QUOTE		= MCIERR_BASE + 38,
            /// <summary>
            /// MCIERR_DUPLICATE_FLAGS = MCIERR_BASE + 39
            /// </summary>
            MCIERR_DUPLICATE_FLAGS		= MCIERR_BASE + 39,
            /// <summary>
            /// MCIERR_INVALID_FILE = MCIERR_BASE + 40
            /// </summary>
            MCIERR_INVALID_FILE			= MCIERR_BASE + 40,
            /// <summary>
            /// MCIERR_NULL_PARAMETER_BLOCK = MCIERR_BASE + 41
            /// </summary>
            MCIERR_NULL_PARAMETER_BLOCK = MCIERR_BASE + 41,
            /// <summary>
            /// MCIERR_UNNAMED_RESOURCE = MCIERR_BASE + 42
            /// </summary>
            MCIERR_UNNAMED_RESOURCE		= MCIERR_BASE + 42,
            /// <summary>
            /// MCIERR_NEW_REQUIRES_ALIAS = MCIERR_BASE + 43
            /// </summary>
            MCIERR_NEW_REQUIRES_ALIAS	= MCIERR_BASE + 43,
            /// <summary>
            /// MCIERR_NOTIFY_ON_AUTO_OPEN = MCIERR_BASE + 44
            /// </summary>
            MCIERR_NOTIFY_ON_AUTO_OPEN	= MCIERR_BASE + 44,
            /// <summary>
            /// MCIERR_NO_ELEMENT_ALLOWED = MCIERR_BASE + 45
            /// </summary>
            MCIERR_NO_ELEMENT_ALLOWED	= MCIERR_BASE + 45,
            /// <summary>
            /// MCIERR_NONAPPLICABLE_FUNCTION = MCIERR_BASE + 46
            /// </summary>
            MCIERR_NONAPPLICABLE_FUNCTION = MCIERR_BASE + 46,
            /// <summary>
            /// MCIERR_ILLEGAL_FOR_AUTO_OPEN = MCIERR_BASE + 47
            /// </summary>
            MCIERR_ILLEGAL_FOR_AUTO_OPEN = MCIERR_BASE + 47,
            /// <summary>
            /// MCIERR_FILENAME_REQUIRED = MCIERR_BASE + 48
            /// </summary>
            MCIERR_FILENAME_REQUIRED	= MCIERR_BASE + 48,
            /// <summary>
            /// MCIERR_EXTRA_CHARACTERS = MCIERR_BASE + 49
            /// </summary>
            MCIERR_EXTRA_CHARACTERS		= MCIERR_BASE + 49,
            /// <summary>
            /// MCIERR_DEVICE_NOT_INSTALLED = MCIERR_BASE + 50
            /// </summary>
            MCIERR_DEVICE_NOT_INSTALLED = MCIERR_BASE + 50,
            /// <summary>
            /// MCIERR_GET_CD = MCIERR_BASE + 51
            /// </summary>
            MCIERR_GET_CD				= MCIERR_BASE + 51,
            /// <summary>
            /// MCIERR_SET_CD = MCIERR_BASE + 52
            /// </summary>
            MCIERR_SET_CD				= MCIERR_BASE + 52,
            /// <summary>
            /// MCIERR_SET_DRIVE = MCIERR_BASE + 53
            /// </summary>
            MCIERR_SET_DRIVE			= MCIERR_BASE + 53,
            /// <summary>
            /// MCIERR_DEVICE_LENGTH = MCIERR_BASE + 54
            /// </summary>
            MCIERR_DEVICE_LENGTH		= MCIERR_BASE + 54,
            /// <summary>
            /// MCIERR_DEVICE_ORD_LENGTH = MCIERR_BASE + 55
            /// </summary>
            MCIERR_DEVICE_ORD_LENGTH	= MCIERR_BASE + 55,
            /// <summary>
            /// MCIERR_NO_INTEGER = MCIERR_BASE + 56
            /// </summary>
            MCIERR_NO_INTEGER			= MCIERR_BASE + 56,
            /// <summary>
            /// MCIERR_WAVE_OUTPUTSINUSE = MCIERR_BASE + 64
            /// </summary>
            MCIERR_WAVE_OUTPUTSINUSE	= MCIERR_BASE + 64,
            /// <summary>
            /// MCIERR_WAVE_SETOUTPUTINUSE = MCIERR_BASE + 65
            /// </summary>
            MCIERR_WAVE_SETOUTPUTINUSE	= MCIERR_BASE + 65,
            /// <summary>
            /// MCIERR_WAVE_INPUTSINUSE = MCIERR_BASE + 66
            /// </summary>
            MCIERR_WAVE_INPUTSINUSE		= MCIERR_BASE + 66,
            /// <summary>
            /// MCIERR_WAVE_SETINPUTINUSE = MCIERR_BASE + 67
            /// </summary>
            MCIERR_WAVE_SETINPUTINUSE	= MCIERR_BASE + 67,
            /// <summary>
            /// MCIERR_WAVE_OUTPUTUNSPECIFIED = MCIERR_BASE + 68
            /// </summary>
            MCIERR_WAVE_OUTPUTUNSPECIFIED = MCIERR_BASE + 68,
            /// <summary>
            /// MCIERR_WAVE_INPUTUNSPECIFIED = MCIERR_BASE + 69
            /// </summary>
            MCIERR_WAVE_INPUTUNSPECIFIED = MCIERR_BASE + 69,
            /// <summary>
            /// MCIERR_WAVE_OUTPUTSUNSUITABLE = MCIERR_BASE + 70
            /// </summary>
            MCIERR_WAVE_OUTPUTSUNSUITABLE = MCIERR_BASE + 70,
            /// <summary>
            /// MCIERR_WAVE_SETOUTPUTUNSUITABLE = MCIERR_BASE + 71
            /// </summary>
            MCIERR_WAVE_SETOUTPUTUNSUITABLE = MCIERR_BASE + 71,
            /// <summary>
            /// MCIERR_WAVE_INPUTSUNSUITABLE = MCIERR_BASE + 72
            /// </summary>
            MCIERR_WAVE_INPUTSUNSUITABLE = MCIERR_BASE + 72,
            /// <summary>
            /// MCIERR_WAVE_SETINPUTUNSUITABLE = MCIERR_BASE + 73
            /// </summary>
            MCIERR_WAVE_SETINPUTUNSUITABLE = MCIERR_BASE + 73,
            /// <summary>
            /// MCIERR_SEQ_DIV_INCOMPATIBLE = MCIERR_BASE + 80
            /// </summary>
            MCIERR_SEQ_DIV_INCOMPATIBLE = MCIERR_BASE + 80,
            /// <summary>
            /// MCIERR_SEQ_PORT_INUSE = MCIERR_BASE + 81
            /// </summary>
            MCIERR_SEQ_PORT_INUSE		= MCIERR_BASE + 81,
            /// <summary>
            /// MCIERR_SEQ_PORT_NONEXISTENT = MCIERR_BASE + 82
            /// </summary>
            MCIERR_SEQ_PORT_NONEXISTENT = MCIERR_BASE + 82,
            /// <summary>
            /// MCIERR_SEQ_PORT_MAPNODEVICE = MCIERR_BASE + 83
            /// </summary>
            MCIERR_SEQ_PORT_MAPNODEVICE = MCIERR_BASE + 83,
            /// <summary>
            /// MCIERR_SEQ_PORT_MISCERROR = MCIERR_BASE + 84
            /// </summary>
            MCIERR_SEQ_PORT_MISCERROR	= MCIERR_BASE + 84,
            /// <summary>
            /// MCIERR_SEQ_TIMER = MCIERR_BASE + 85
            /// </summary>
            MCIERR_SEQ_TIMER			= MCIERR_BASE + 85,
            /// <summary>
            /// MCIERR_SEQ_PORTUNSPECIFIED = MCIERR_BASE + 86
            /// </summary>
            MCIERR_SEQ_PORTUNSPECIFIED	= MCIERR_BASE + 86,
            /// <summary>
            /// MCIERR_SEQ_NOMIDIPRESENT = MCIERR_BASE + 87
            /// </summary>
            MCIERR_SEQ_NOMIDIPRESENT	= MCIERR_BASE + 87,
            /// <summary>
            /// MCIERR_NO_WINDOW = MCIERR_BASE + 90
            /// </summary>
            MCIERR_NO_WINDOW			= MCIERR_BASE + 90,
            /// <summary>
            /// MCIERR_CREATEWINDOW = MCIERR_BASE + 91
            /// </summary>
            MCIERR_CREATEWINDOW			= MCIERR_BASE + 91,
            /// <summary>
            /// MCIERR_FILE_READ = MCIERR_BASE + 92
            /// </summary>
            MCIERR_FILE_READ			= MCIERR_BASE + 92,
            /// <summary>
            /// MCIERR_FILE_WRITE = MCIERR_BASE + 93
            /// </summary>
            MCIERR_FILE_WRITE			= MCIERR_BASE + 93,
            /// <summary>
            /// MCIERR_NO_IDENTITY = MCIERR_BASE + 94
            /// </summary>
            MCIERR_NO_IDENTITY			= MCIERR_BASE + 94
        }

        #endregion Public enums

        #region Public constants


        #endregion

        #region Constants

        /// <summary>
        /// This list is static, so the set of changed aliases is shared by every instance in the
        /// process. It is keyed by alias string, so two streams opened under the same alias share
        /// one flag.
        /// </summary>
        private static ArrayList isDirtyList = new ArrayList();

        private const int MCI_OPEN = 0x803;

        private const int MCI_CLOSE = 0x804;

        private const int WM_USER = 0x0400;

        private const int DRV_MCI_FIRST = 0x800;

        private const int MCI_USER_MESSAGES = (DRV_MCI_FIRST + 0x400);
       
        private const int MCIERR_BASE = 256;
        private const int MCIERR_CUSTOM_DRIVER_BASE = 512;
        
        public const int MCI_CONTROL_CMDS_BASE = (MCI_USER_MESSAGES + 0);
        private const int MCI_CONTROL_ACTIVATE = (MCI_CONTROL_CMDS_BASE + 0);
        private const int MCI_CONTROL_DEACTIVATE = (MCI_CONTROL_CMDS_BASE + 1);
        private const int MCI_CONTROL_CONFIGURE = (MCI_CONTROL_CMDS_BASE + 2);
        private const int MCI_CONTROL_DISPLAY = (MCI_CONTROL_CMDS_BASE + 3);

        private const long MCI_DISPLAY_STATE = 0x00010000L;
               
        private const long MCI_STATE_STOP = 1;
        private const long MCI_STATE_PLAY = 2;
        private const long MCI_STATE_FFWD = 3;
        private const long MCI_STATE_FRWD = 4;
        private const long MCI_STATE_VOR_STOP = 5;
        private const long MCI_STATE_RECORD_INSERT = 6;
        private const long MCI_STATE_RECORD_OVERWRITE = 7;
        private const long MCI_STATE_RECSTBY_INSERT = 8;
        private const long MCI_STATE_RECSTBY_OVERWRITE = 9;
        public const long MCI_STATE_CMD = 10;
        public const long MCI_STATE_CMD_STBY = 11;

        private enum MCI_OPEN_FLAGS : long
        {
            MCI_OPEN_SHAREABLE		= 0x00000100,
            MCI_OPEN_ELEMENT		= 0x00000200,
            MCI_OPEN_ALIAS		    = 0x00000400,
            MCI_OPEN_ELEMENT_ID	    = 0x00000800,
            MCI_OPEN_TYPE_ID		= 0x00001000,
            MCI_OPEN_TYPE		    = 0x00002000
        }

        /// <summary>
        /// Sequential layout keeps the fields in declaration order, matching the native parameter
        /// block that mciSendCommand reads.
        /// </summary>
        [StructLayout(LayoutKind.Sequential)]
        private struct MCI_OPEN_PARMS
        {
            public IntPtr dwCallback;
            public int wDeviceID;
            public string lpstrDeviceType;
            public string lpstrElementName;
            public string lpstrAlias;
        }
        
        [StructLayout(LayoutKind.Sequential)]
        private struct MCI_GENERIC_PARMS
        {
            public int dwCallback;
        };
       
        [StructLayout(LayoutKind.Sequential)]
        private struct MCI_CONTROL_DISPLAY_PARMS
        {
            public int dwCallback;
            public int dwState;
        };
        
        private static MCI_OPEN_PARMS mciOpenParms;
        private static MCI_GENERIC_PARMS mciActivateParms;
        private static MCI_CONTROL_DISPLAY_PARMS mciDisplayParms;
        private static MCI_GENERIC_PARMS mciDeactivateParms;
        private static MCI_GENERIC_PARMS mciCloseParms;

        /// <summary>
        /// Every wrapper takes a return code of 0 as success, and passes any other code to
        /// mciGetErrorString to obtain the text of the exception.
        /// </summary>
        [DllImport("winmm.dll")]
        [SuppressUnmanagedCodeSecurity]
        private static extern long mciSendString(string strCommand, StringBuilder strReturn, int iReturnLength, IntPtr hwndCallback);

        [DllImport("winmm.dll")]
        [SuppressUnmanagedCodeSecurity]
        private static extern long mciGetErrorString(int error, StringBuilder strReturn, int size);

        [DllImport("winmm.dll")]
        [SuppressUnmanagedCodeSecurity]
        static extern long mciSendCommand(int IDDevice, int uMsg, int fdwCommand, ref MCI_OPEN_PARMS dwParam);

        [DllImport("winmm.dll")]
        [SuppressUnmanagedCodeSecurity]
        static extern long mciSendCommand(int IDDevice, int uMsg, int fdwCommand, ref MCI_GENERIC_PARMS dwParam);
        
        [DllImport("winmm.dll")]
        [SuppressUnmanagedCodeSecurity]
        static extern long mciSendCommand(int IDDevice, int uMsg, int fdwCommand, ref MCI_CONTROL_DISPLAY_PARMS dwParam);		

       

        #endregion

        #region variables

        #endregion

        #region Public properties

        /// <summary>
        /// Property Tone (int)
        /// Not supported by this recording system
        /// </summary>               
        public sealed override int Tone
        {
            get
            {
                // Every unsupported property throws on both get and set. Callers must not touch
                // them with this recording system.
                throw (new System.Exception("Property unsupported by this recording system"));
            }
            set
            {
                throw (new System.Exception("Property unsupported by this recording system"));
            }
        }

       /// <summary>
       /// Property PlaybackSpeed (int)
       /// Not supported by this recording system
       /// </summary> 		
		public sealed override int PlaybackSpeed
		{
			get
			{
				throw (new System.Exception("Property unsupported by this recording system"));
			}
			set
			{
				throw (new System.Exception("Property unsupported by this recording system"));
			}
		}

        /// <summary>
        /// Property for setting Acoustic feedback
        /// Not supported by this recording system
        ///  <returns>bool</returns> 
        /// </summary>		
		public sealed override bool AcousticFeedback
		{
			get
			{
				throw (new System.Exception("Property unsupported by this recording system"));
			}
			set
			{
				throw (new System.Exception("Property unsupported by this recording system"));
			} 
        }

        /// <summary>
        /// Input microphone volume (1-100)
        /// Not supported by this recording system	
        ///  <returns>int</returns> 	
        /// </summary>		
		public sealed override int InputMasterVolume
		{
			get
			{
				throw (new System.Exception("Property unsupported by this recording system"));
			}
			set
			{
				throw (new System.Exception("Property unsupported by this recording system"));
			}
		}

        /// <summary>
        /// Audio reproduction volume (1-100)
        /// Not supported by this recording system
        ///  <returns>int</returns> 	
        /// </summary>		
		public override int OutputWaveVolume 
		{
			get
			{
                throw (new System.Exception("Property unsupported by this recording system"));
            }
			set
			{
				throw (new System.Exception("Property unsupported by this recording system"));
			}
		}
        
        ///<summary>
        ///InputChannelVolume Input Channel volume
        ///Not supported by this recording system
        ///<returns>returns int</returns>
        ///</summary>

		public sealed override int InputChannelVolume
		{
			get
			{
				throw (new System.Exception("Property unsupported by this recording system"));
			}
			set
			{
				throw (new System.Exception("Property unsupported by this recording system"));
			}
		}
        ///<summary>
        ///VORLevel Voice operated recording level
        ///Not supported by this recording system
        ///<returns>returns int</returns>
        ///</summary>
        
		public sealed override int VORLevel
		{
			get
			{
				throw (new System.Exception("Property unsupported by this recording system"));
			}
			set
			{
				throw (new System.Exception("Property unsupported by this recording system"));
			}
		}

        #endregion

        #region methods

        ///<summary>
        ///StartAudioWizard sets Audio Wizard 
        ///It is not supported by this recording system
        ///<returns>returns void</returns>
        ///</summary>

		public sealed override void StartAudioWizard()
		{
			//with mci nothing is needed
		}


        ///<summary>
        ///StartInitialTraining sets Start Initial Training
        ///It is not supported by this recording system
        ///<returns>returns void</returns>
        ///</summary>
        
		public sealed override void StartInitialTraining()
		{
			//with mci nothing is needed
		}
		
        ///<summary>
        ///initialize()
        ///not needed in MCI implementation with Wave Streams
        ///<returns>returns void</returns>
        ///</summary>

        public sealed override void initialize()
        {
            // not needed in MCI implementation with Wave Streams  
        }

        ///<summary>
        ///Check if the stream contents are modified previous to close() or save().
        ///<param name="aAlias">aAlias</param>
        ///<returns>if aAlias is in the list</returns>
        ///</summary>
        
        public sealed override bool isDirty(string aAlias)
		{
            // True from the first successful record, overwrite or delete until a successful save
            // or close of the same alias.
            return (isDirtyList.Contains(aAlias));
        }

        /// <summary>
        /// isAudioChanged()
        /// </summary>
        /// <param name="aAlias">aAlias</param>
        /// <returns>returns a boolean</returns>
        public sealed override bool isAudioChanged(string aAlias)
        {
            // Same result as isDirty. Both read the shared list.
            return isDirty(aAlias);
        }

        /// <summary>
        /// Get the length in miliseconds of the Stream
        /// </summary>
        /// <param name="aAlias">aAlias</param>
        /// <returns>returns int</returns>
        public sealed override int getStreamLength(string aAlias)
		{
            Logging.Logger.Log(101985, "Alias: " + aAlias);
            string sLocalCommand = "";
            StringBuilder sLocalReturn = new StringBuilder(128);
            // The reply is a decimal millisecond count because of the time format set at open.
            sLocalCommand = ("status " + 
                aAlias + " length");


            // The result is already assigned when the error is checked, but it is returned only on
            // success.
            int localIReturn = 0;
            long sLocalError =  mciSendString(sLocalCommand, sLocalReturn, sLocalReturn.Capacity, IntPtr.Zero);
            // The reply is parsed before the error code is checked, as the same buffer is reused
            // for the error text next. An empty reply leaves the length at 0, and the error-code
            // check below decides whether the call throws.
            if (sLocalReturn.ToString() != "")
            {
                localIReturn = int.Parse(sLocalReturn.ToString());
            }

            // The buffer is overwritten here with the error text, which is why the reply had to be
            // read on the line above.
            mciGetErrorString((int)sLocalError, sLocalReturn, sLocalReturn.Capacity);
		    // Success is recognised by a return code of 0, whatever the language of the text.
		    // Every wrapper in this class uses the same test.
		    if (sLocalError == 0)
		    {
			    return localIReturn;
		    }
		    else
		    {
                // The exception message is the MCI error text for the returned code.
                throw new System.InvalidOperationException(sLocalReturn.ToString());  		
		    }
		}

		/// <summary>
		/// Get the current position in milliseconds of the Stream
		/// </summary>
		public sealed override int getStreamPosition(string aAlias)
		{
            Logging.Logger.Log(101986, "Alias: " + aAlias);

            string sLocalCommand = "";
            StringBuilder sLocalReturn = new StringBuilder(128);
            int localIReturn = 0;
            // The reply is a decimal millisecond count because of the time format set at open.
            sLocalCommand = ("status " +
                aAlias + " position");
            
            long sLocalError = mciSendString(sLocalCommand, sLocalReturn, sLocalReturn.Capacity, IntPtr.Zero);
            // An empty reply leaves the position at 0. In that case the error-code check below
            // decides whether the call throws.
            if (sLocalReturn.ToString() != "")
            {
                localIReturn = int.Parse(sLocalReturn.ToString());
            }

            // This reuses the reply buffer, so the position must already be parsed.
            mciGetErrorString((int)sLocalError, sLocalReturn, sLocalReturn.Capacity);
            if (sLocalError == 0)
            {
                return localIReturn;
            }
            else
            {
                throw new System.InvalidOperationException(sLocalReturn.ToString());
            }
		}


		/// <summary>
		/// Get the audio format parameters of the Stream
		/// </summary>
		public sealed override DictationControl.RecordingFormat getRecordingFormat(string aAlias)
		{
            Logging.Logger.Log(101987, "Alias: " + aAlias);
            DictationControl.RecordingFormat localRecordingFormat = new DictationControl.RecordingFormat();
            
            // Each getter sends its own status query in this order. A failure in a later one
            // throws after the earlier values have already been read.
            localRecordingFormat.BitsPerSample = getBitsPerSample(aAlias);
            
            localRecordingFormat.Channels = getChannels(aAlias);
            
            localRecordingFormat.SamplesPerSecond = getSamplesPerSecond(aAlias);
            
            localRecordingFormat.Format = getFormatTag(aAlias);
            
            return localRecordingFormat;

		}

		/// <summary>
		/// Set the audio format parameters of the Stream
		/// </summary>
		public sealed override void setRecordingFormat(string aAlias, DictationControl.RecordingFormat aRecordingFormat)
        {
            // The format object is concatenated directly, so the log shows whatever its string
            // conversion yields.
            Logging.Logger.Log(101988, "Alias: " + aAlias + "\r\nRecordingFormat: " + aRecordingFormat);
            string sLocalCommand = "";
            long sLocalError;
            StringBuilder sLocalReturn = new StringBuilder(128);

            // The derived values use integer division by 8. For example, 16 bits, 1 channel and
            // 11025 samples per second give alignment 2 and 22050 bytes per second. For 8-bit
            // stereo at 22050, the values are alignment 2 and bytes per second 44100.
            int localIBytesPerSec = aRecordingFormat.BitsPerSample * aRecordingFormat.Channels * aRecordingFormat.SamplesPerSecond / 8;
            int localIBlockAlign = aRecordingFormat.BitsPerSample * aRecordingFormat.Channels / 8;
            // All five format fields go in one set command, so the device receives a consistent
            // block alignment and byte rate together with the sample layout.
            sLocalCommand = ("set " +
                aAlias +
                " bitspersample " +
                aRecordingFormat.BitsPerSample +
                " channels " +
                aRecordingFormat.Channels +
                " alignment " +
                localIBlockAlign +
                " samplespersec " +
                aRecordingFormat.SamplesPerSecond +
                " bytespersec " + 
                localIBytesPerSec);

            // No reply is wanted, so a null buffer and a length of 0 are passed. Only the return
            // code is examined.
            sLocalError = mciSendString(sLocalCommand, null, 0, IntPtr.Zero);

            mciGetErrorString((int)sLocalError, sLocalReturn, sLocalReturn.Capacity);
            if (sLocalError == 0)
            {
            }
            else
            {
                throw new System.InvalidOperationException(sLocalReturn.ToString());
            }
        }

        /// <summary>
        /// open the Stream
        /// </summary>
        /// <param name="aFilename">aFilename</param>
        /// <param name="aAlias">aAlias</param>
        /// <returns>returns void.</returns>
        public sealed override void open(string aFilename, string aAlias)
        {
            Logging.Logger.Log(101989, "FileName: " + aFilename + "\r\nAlias: " + aAlias);
            StringBuilder sLocalReturn = new StringBuilder(128);
            long sLocalError;
            string sLocalCommand = "";
            // The file name is wrapped in quotes so paths with spaces parse as one argument. The
            // alias is inserted bare, so it must be a single token. Every other command addresses
            // the stream by this same alias.
            sLocalCommand = ("open \"" + aFilename + "\" type waveaudio alias " + aAlias + " buffer 6");

            sLocalError = mciSendString(sLocalCommand, null, 0, IntPtr.Zero);

  		    mciGetErrorString((int)sLocalError, sLocalReturn, sLocalReturn.Capacity);
		    if (sLocalError == 0)
		    {
			    // The time format is set only after a successful open. Position, length, seek and
			    // delete all take milliseconds and rely on this setting. If it fails, the device
			    // stays open and an exception is thrown.
			    setTimeFormat(aAlias);
		    }
		    else
		    {
                throw new System.InvalidOperationException(sLocalReturn.ToString());  	
		    }
        }

        /// <summary>
        /// openNew the Stream
        /// </summary>
        /// <param name="aFilename">aFilename</param>
        /// <param name="aAlias">aAlias</param>
        /// <returns>returns void.</returns>
        public sealed override void openNew(string aFilename, string aAlias)
        {
            Logging.Logger.Log(101990, "FileName: " + aFilename + "\r\nAlias: " + aAlias);
            StringBuilder sLocalReturn = new StringBuilder(128);
            long sLocalError;
            string sLocalCommand = "";
            // This creates an empty waveaudio element with no file. The element is written to disk
            // only by save, which supplies the file name.
            sLocalCommand = ("open new type waveaudio alias " + aAlias);

            sLocalError = mciSendString(sLocalCommand, null, 0, IntPtr.Zero);

            mciGetErrorString((int)sLocalError, sLocalReturn, sLocalReturn.Capacity);
            if (sLocalError == 0)
            {
                // Same millisecond requirement as in open. It must follow a successful open before
                // any position is used.
                setTimeFormat(aAlias);
            }
            else
            {
                throw new System.InvalidOperationException(sLocalReturn.ToString());
            }
        }

        /// <summary>
        /// close the Stream with alias aAlias
        /// </summary>
        /// <param name="aAlias">aAlias</param>
        /// <returns>returns void.</returns>
        public sealed override void close(string aAlias)
        {
            Logging.Logger.Log(101991, "Alias: " + aAlias);
            long sLocalError;
            // The buffer is used only for the error text. close sends no reply buffer.
            StringBuilder sLocalReturn = new StringBuilder(128);
            string sLocalCommand = ("close " + aAlias);

            sLocalError = mciSendString(sLocalCommand, null, 0, IntPtr.Zero);

            mciGetErrorString((int)sLocalError, sLocalReturn, sLocalReturn.Capacity);
		    if (sLocalError == 0)
		    {
			    // The dirty flag is cleared only when the close succeeds. A failed close keeps the
			    // alias marked as changed.
			    isDirtyList.Remove(aAlias);
            }
		    else
		    {
                throw new System.InvalidOperationException(sLocalReturn.ToString());
		    }
        }

        /// <summary>
        /// save Stream to aFilename
        /// </summary>
        /// <param name="aFilename">aFilename .</param>
        /// <param name="aAlias">aAlias.</param>
        public sealed override void save(string aFilename, string aAlias)
        {
            Logging.Logger.Log(101992, "FileName: " + aFilename + "\r\nAlias: " + aAlias);
            long sLocalError;
            StringBuilder sLocalReturn = new StringBuilder(128);
            
            // The file name is quoted so a path with spaces stays one argument.
            string sLocalCommand = ("save " + aAlias + " \"" + aFilename + "\"");

            sLocalError = mciSendString(sLocalCommand, null, 0, IntPtr.Zero);

            // On failure the alias stays in the changed list and the exception carries the MCI
            // message.
            mciGetErrorString((int)sLocalError, sLocalReturn, sLocalReturn.Capacity);
		    if (sLocalError == 0)
		    {
			    // A successful save clears the changed state, so isDirty returns false until the
			    // next record, overwrite or delete.
			    isDirtyList.Remove( aAlias );
            }
		    else
		    {
                throw new System.InvalidOperationException(sLocalReturn.ToString());
		    }
        }

        /// <summary>
        /// play Stream
        /// </summary>
        /// <param name="aWaveAlias">aWaveAlias</param>
        /// <returns>returns void.</returns>
        public sealed override void play(string aWaveAlias)
        {
            Logging.Logger.Log(101993, "WaveAlias: " + aWaveAlias);
            string sLocalCommand;
            StringBuilder sLocalReturn = new StringBuilder(128);
            
            sLocalCommand = ("play " + aWaveAlias);
            long sLocalError = mciSendString(sLocalCommand, null, 0, IntPtr.Zero);

            // A successful play returns immediately without waiting for playback to finish. stop
            // later finds the mode "playing".
            mciGetErrorString((int)sLocalError, sLocalReturn, sLocalReturn.Capacity);
		    if (sLocalError == 0)
		    {
        	}
		    else
		    {
                throw new System.InvalidOperationException(sLocalReturn.ToString());
            }
        }

        /// <summary>
        ///  Post a record command “record <aAlias> [insert]”
        /// </summary>
        /// <param name="aAlias">aAlias</param>
        /// <returns>returns void.</returns>
        public override void record(string aAlias)
		{
            Logging.Logger.Log(101994, "Alias: " + aAlias);
            long sLocalError;
            StringBuilder sLocalReturn = new StringBuilder(128);
            // No insert or overwrite keyword is added, so the device's default record behaviour
            // applies.
            string sLocalCommand = ("record " + aAlias);
            sLocalError = mciSendString(sLocalCommand, null, 0, IntPtr.Zero);

            mciGetErrorString((int)sLocalError, sLocalReturn, sLocalReturn.Capacity);
		    if (sLocalError == 0)
		    {
                // The alias is added only if it is not already present, so the list holds each
                // alias at most once. That keeps Remove in close and save sufficient to clear it.
                if (!isDirtyList.Contains(aAlias))
                    isDirtyList.Add(aAlias);
            }
		    else
		    {
                throw new System.InvalidOperationException(sLocalReturn.ToString());
            }
        }
        
        /// <summary>
        /// 	Post a record command “record <aAlias> overwrite”
        /// </summary>
        /// <param name="aAlias">aAlias</param>
        /// <returns>returns void.</returns>
        public sealed override void overwrite(string aAlias)
		{
            Logging.Logger.Log(101995, "Alias: " + aAlias);
            long sLocalError;
            StringBuilder sLocalReturn = new StringBuilder(128);
            
            // The overwrite keyword makes the recording replace audio from the current position
            // instead of inserting it.
            string sLocalCommand = ("record " + aAlias + " overwrite");

            sLocalError = mciSendString(sLocalCommand, null, 0, IntPtr.Zero);

            mciGetErrorString((int)sLocalError, sLocalReturn, sLocalReturn.Capacity);
		    if (sLocalError == 0)
		    {
                // Overwriting counts as a change, exactly like record and delete.
                if (!isDirtyList.Contains(aAlias))
                    isDirtyList.Add(aAlias);
            }
		    else
		    {
                throw new System.InvalidOperationException(sLocalReturn.ToString());
            }
        }
        
        /// <summary>
        /// Post a stop command immediately.
        /// </summary>
        /// <param name="aAlias">aAlias</param>
        /// <returns>returns void.</returns>
        public sealed override void stop(string aAlias)
		{
            Logging.Logger.Log(101996, "Alias: " + aAlias);
            
            // Only the "recording" and "playing" modes are acted on. For any other mode, such as
            // stopped or seeking, the call does nothing and raises no event.
            if (getMode(aAlias) == "recording")
            {
                // Recording stop sequence. The current position is sampled, and the method spins
                // until the position moves. It then stops the device and deletes the audio
                // captured during the wait, capped at 1000 ms.
                int localITrimLength = 0;
                // This read and each read in the loop below go through getStreamPosition, which
                // throws on an MCI error and so ends the wait.
                int localICurrentPos = getStreamPosition(aAlias);

                DateTime localWaitEndTime;
                // Taken before the busy wait, so the difference from the time taken after the wait
                // is how long the spin lasted.
                DateTime localWaitStartTime = System.DateTime.Now;
                
                // This loop has no timeout. It ends only when two status replies differ, and each
                // pass makes a blocking status call.
                while (localICurrentPos == getStreamPosition(aAlias))
                {
                    //do nothing
                }

                // Taken after the position has moved, just before the stop is sent.
                localWaitEndTime = System.DateTime.Now;

                // mciStop raises the stop event before the trim below runs, so stop listeners see
                // the untrimmed length.
                mciStop(aAlias);
                
                // Worked example: if the position changed 240 ms after the first sample, 240 ms is
                // trimmed from the end. If the wait took 1500 ms, the cap below limits the trim to
                // 1000.
                localITrimLength = (int)(localWaitEndTime - localWaitStartTime).TotalMilliseconds;
                // The trim is never more than one second.
                localITrimLength =  localITrimLength > 1000? 1000:localITrimLength;
                
                // Both bounds are read after the stop, so the end bound is the final length. For
                // example, a 12000 ms recording with a 240 ms trim deletes 11760 to 12000. If the
                // trim is longer than the recording, the start bound stays at zero.
                delete(aAlias, Math.Max(0, getStreamPosition(aAlias) - localITrimLength), getStreamPosition(aAlias));

                // The seek and length events are raised only after the trim, so listeners read the
                // shortened stream and the new end position.
                RaiseOnSeekEvent();
                RaiseOnLenghChangeEvent();
            }
            else if (getMode(aAlias) == "playing")
            {
                // Playback stops with no trim, and the length is unchanged.
                mciStop(aAlias);
            }
        }

        /// <summary>
        /// Seek to a location in milliseconds.
        /// </summary>
        /// <param name="aPos">aPos</param>
        /// <param name="aAlias">aAlias</param>
        /// <returns>returns void.</returns>
        public sealed override void seekToPos(int aPos, string aAlias)
		{
            Logging.Logger.Log(101997, "Position: " + aPos.ToString() + "\r\nAlias: " + aAlias);
            long sLocalError;
            StringBuilder sLocalReturn = new StringBuilder(128);
            // The wait keyword makes the call return only after the seek completes, so a position
            // read right afterwards reflects the target. The position is in milliseconds because
            // of setTimeFormat.
            string sLocalCommand = ("seek " + aAlias + " to " + aPos + " wait");

            sLocalError = mciSendString(sLocalCommand, null, 0, IntPtr.Zero);

            mciGetErrorString((int)sLocalError, sLocalReturn, sLocalReturn.Capacity);
		    if (sLocalError == 0)
		    {
            }
		    else
		    {
                throw new System.InvalidOperationException(sLocalReturn.ToString());
            }
        }

        /// <summary>
        /// rewind the Stream
        /// Not supported by this recording system
        /// </summary>
        /// <param name="aAlias">aAlias</param>
        public sealed override void rewind(string aAlias)
        {
            // This always throws. Callers must use seekToPos to move backwards.
            throw (new System.Exception("The method or operation is not implemented."));
        }

 
        /// <summary>
        /// fast forward the Stream
        /// Not supported by this recording system
        /// </summary>
        /// <param name="aAlias">aAlias</param>
        public override void fastForward(string aAlias)
        {
            // This always throws. Callers must use seekToPos to move forwards.
            throw (new System.Exception("The method or operation is not implemented."));
        }
        /// <summary>
        /// Delete some audio from stream <aAlias> from location <aStartPosition> to location<aEndPosition>.
        /// positions are in milliseconds
        /// Post a delete command.  The timebase of this command is MS.  This means that the 
        /// aStartPosition and aEndPosition arguments are in terms of milliseconds.
        /// </summary>        
        public sealed override void delete(string aAlias, int aStartPosition, int aEndPosition)
        {
            // The log records both bounds so a trim issued by stop can be matched to its range.
            string data = "Alias: " + aAlias +
            "\r\nStartPosition: " + aStartPosition.ToString() +
            "\r\nEndPosition: " + aEndPosition.ToString();

            Logging.Logger.Log(101998, data);

            long sLocalError;
            StringBuilder sLocalReturn = new StringBuilder(128);
            // The bounds are in milliseconds because open and openNew set the time format to ms.
            string sLocalCommand = ("delete " + aAlias + " from " + aStartPosition + " to " + aEndPosition);
            sLocalError = mciSendString(sLocalCommand, null, 0, IntPtr.Zero);
            mciGetErrorString((int)sLocalError, sLocalReturn, sLocalReturn.Capacity);
            if (sLocalError == 0)
            {
                // A successful delete marks the alias as changed, even for a zero-length range.
                if (!isDirtyList.Contains(aAlias))
                    isDirtyList.Add(aAlias);
            }
            else
            {
                throw new System.InvalidOperationException(sLocalReturn.ToString());
            }
        }

        /// <summary>
        /// activate the dictation
        /// </summary>
        public sealed override void ActivateDictation(string aAlias, decimal aStatusKey, string aReportFormat)
        {
        }

        /// <summary>
        /// deactivate the dictation
        /// </summary>
        public sealed override void DeactivateDictation()
        {
        }
        
        /// <summary>
        /// Post a command to get the bits per sample property of the Stream
        /// This property should only be set through the SetRecordingFormat command
        /// </summary>
        private int getBitsPerSample(string aAlias)
        {
            Logging.Logger.Log(101999, "Alias: " + aAlias);
            long sLocalError;
            // Starts at 0 so that an empty reply yields 0.
            int localIReturn = 0;
            string sLocalCommand = "";
            StringBuilder sLocalReturn = new StringBuilder(128);
            sLocalCommand = "status " + aAlias + " bitspersample";
            sLocalError = mciSendString(sLocalCommand, sLocalReturn, sLocalReturn.Capacity, IntPtr.Zero);
            // An empty reply leaves 0, and the error check below decides whether the call throws.
            if (sLocalReturn.ToString() != "")
            {
                localIReturn = int.Parse(sLocalReturn.ToString());
            }
            
            // Like the other getters, this one throws on an MCI error with the error text.
            mciGetErrorString((int)sLocalError, sLocalReturn, sLocalReturn.Capacity);
            if (sLocalError == 0)
            {
            }
            else
            {
                throw new System.InvalidOperationException(sLocalReturn.ToString());
            }
            return localIReturn;
        }

        /// <summary>
        /// Get the samples per second property of the Stream
        /// </summary>
        private int getSamplesPerSecond(string aAlias)
        {
            Logging.Logger.Log(102000, "Alias: " + aAlias);
            long sLocalError;
            int localIReturn = 0;
            string sLocalCommand = "";
            StringBuilder sLocalReturn = new StringBuilder(128);
            // The reply is parsed as an integer, so a non-numeric reply throws here.
            sLocalCommand = "status " + aAlias + " samplespersec";
            sLocalError = mciSendString(sLocalCommand, sLocalReturn, sLocalReturn.Capacity, IntPtr.Zero);
            // Parsing happens before the error check, and the reply buffer is reused for the error
            // text on the next call. An empty reply is left to the error check.
            if (sLocalReturn.ToString() != "")
            {
                localIReturn = int.Parse(sLocalReturn.ToString());
            }
            
            mciGetErrorString((int)sLocalError, sLocalReturn, sLocalReturn.Capacity);
            if (sLocalError == 0)
            {
            }
            else
            {
                // The exception message is the MCI error text.
                throw new System.InvalidOperationException(sLocalReturn.ToString());
            }
            return localIReturn;
        }
        
        /// <summary>
        /// Get the channels property of the Stream
        /// </summary>
        private int getChannels(string aAlias)
        {
            Logging.Logger.Log(102001, "Alias: " + aAlias);
            long sLocalError;
            int localIReturn = 0;
            string sLocalCommand = "";
            StringBuilder sLocalReturn = new StringBuilder(128);
            // The reply is parsed as an integer, so a non-numeric reply throws here.
            sLocalCommand = "status " + aAlias + " channels";
            sLocalError = mciSendString(sLocalCommand, sLocalReturn, sLocalReturn.Capacity, IntPtr.Zero);
            // Parsing happens before the error check, so the buffer can then be reused for the
            // error text. An empty reply is left to the error check.
            if (sLocalReturn.ToString() != "")
            {
                localIReturn = int.Parse(sLocalReturn.ToString());
            }
            
            mciGetErrorString((int)sLocalError, sLocalReturn, sLocalReturn.Capacity);
            if (sLocalError == 0)
            {
            }
            else
            {
                // The exception message is the MCI error text.
                throw new System.InvalidOperationException(sLocalReturn.ToString());
            }
            return (localIReturn);
        }
       /// <summary>
       /// Get the format tag property of the Stream
       /// </summary> 
        private string getFormatTag(string aAlias)
        {
            Logging.Logger.Log(102002, "Alias: " + aAlias);
            long sLocalError;
            string localsReturn;
            string sLocalCommand = "";
            StringBuilder sLocalReturn = new StringBuilder(128);
            // The query asks for the format tag. The reply is kept as text.
            sLocalCommand = "status " + aAlias + " format tag";
            sLocalError = mciSendString(sLocalCommand, sLocalReturn, sLocalReturn.Capacity, IntPtr.Zero);
            // The format tag is returned as the raw reply text, not parsed. It is copied out
            // before the buffer is overwritten.
            localsReturn = sLocalReturn.ToString();
            
            mciGetErrorString((int)sLocalError, sLocalReturn, sLocalReturn.Capacity);
            if (sLocalError == 0)
            {
            }
            else
            {
                // The exception message is the MCI error text.
                throw new System.InvalidOperationException(sLocalReturn.ToString());
            }
            return (localsReturn);
        }

        /// <summary>
        /// Get the mode property
        /// playing, seeking, stopped
        /// </summary>
        private string getMode(string aAlias)
        {
            Logging.Logger.Log(102003, "Alias: " + aAlias);
            long sLocalError;
            string localsReturn;
            string sLocalCommand = "";
            StringBuilder sLocalReturn = new StringBuilder(128);
            // Possible replies include recording, playing, stopped and seeking.
            sLocalCommand = "status " + aAlias + " mode";
            sLocalError = mciSendString(sLocalCommand, sLocalReturn, sLocalReturn.Capacity, IntPtr.Zero);
            // The mode text must be copied here because the buffer is reused for the error text.
            // stop compares this value against "recording" and "playing".
            localsReturn = sLocalReturn.ToString();
            
            mciGetErrorString((int)sLocalError, sLocalReturn, sLocalReturn.Capacity);
            if (sLocalError == 0)
            {
            }
            else
            {
                // Throwing here makes stop abort before any audio is stopped or trimmed.
                throw new System.InvalidOperationException(sLocalReturn.ToString());
            }
            return (localsReturn);
        }
        
        /// <summary>
        /// SetTimeFormat sets the Set the time format property of the Stream to Milliseconds
        /// The default can that can be assigned is Milliseconds (ms), samples(samples) or bytes(bytes)
        /// </summary>
        private void setTimeFormat(string aAlias)
        {
            Logging.Logger.Log(102004, "Alias: " + aAlias);
            long sLocalError;
            StringBuilder sLocalReturn = new StringBuilder(128);
            // The other time formats MCI accepts are samples and bytes. Changing this would change
            // the unit of every position, length, seek and delete value in the class.
            string sLocalCommand = ("set " + aAlias + " time format ms");

            sLocalError = mciSendString(sLocalCommand, null, 0, IntPtr.Zero);

            mciGetErrorString((int)sLocalError, sLocalReturn, sLocalReturn.Capacity);
            // If this fails after an open, the stream remains open under its alias.
            if (sLocalError == 0)
            {
            }
            else
            {
                throw new System.InvalidOperationException(sLocalReturn.ToString());
            }
        }
        
        /// <summary>
        /// Stop the Stream
        /// </summary>
        /// <param name="aAlias">aAlias</param>
        private void mciStop(string aAlias)
        {
            Logging.Logger.Log(102005, "Alias: " + aAlias);
            long sLocalError;
            StringBuilder sLocalReturn = new StringBuilder(128);
            // Only this helper sends stop, and only it raises the stop event.
            string sLocalCommand = ("stop " + aAlias);

            sLocalError = mciSendString(sLocalCommand, null, 0, IntPtr.Zero);

            // Same return-code success test as elsewhere. The text of any other code becomes the
            // exception message.
            mciGetErrorString((int)sLocalError, sLocalReturn, sLocalReturn.Capacity);
            if (sLocalError == 0)
            {
                // The stop event fires only after the device accepts the stop command. A failure
                // throws without raising it.
                RaiseOnStopEvent();
            }
            else
            {
                throw new System.InvalidOperationException(sLocalReturn.ToString());
            }
        }
        
        /// <summary>
        /// Returns true when stopped
        /// </summary>
        public override bool isStopped()
        {
            // This always throws. Use getMode through stop's behaviour rather than calling it.
            throw (new System.Exception("The method or operation is not implemented."));
        }
        
        #endregion
    }
}
