/*
 * Defines, as constants, the layout of a fixed-width record line, plus list file names, help file
 * names and web addresses used elsewhere. Each class under DATAFIELD describes one field with the
 * string constants Type, Ndx and Len, and some add Required, Min or Max, so callers must parse
 * them before any arithmetic. Sorted by Ndx, the fields tile the line with no gap or overlap: each
 * Ndx equals the previous Ndx plus its Len, from monYear at 0 to Comments ending at 532. Since
 * every member is const, its value is copied into the code that uses it at build time, so changing
 * one means rebuilding that code.
 */
using System;

namespace REMSView.Properties
{
    public static class DefaultSettings
    {
        /// <summary>
        /// A string, not a number, so comparing two versions means parsing this first.
        /// </summary>
        public const string VERSION = "4.0";
        /// <summary>
        /// Equals Comments' Ndx 392 plus its Len 140, which is the end of the last field, so a line
        /// this long holds every field at full width. A layout change that moves the end must
        /// change this value too.
        /// </summary>
        public const int MaxRecordLineLength = 532;
        /// <summary>
        /// One more than Comments' Ndx 392. A line of this length holds every field before Comments
        /// in full (DEFetus ends at 391) plus at least one Comments character. A line of 392 or
        /// fewer characters has no Comments text at all.
        /// </summary>
        public const int MinRecordLineLength = 393;
        /// <summary>
        /// Held as text rather than as a DateTime, so anything comparing it with another date has
        /// to parse it first.
        /// </summary>
        public const string RELEASEDATE = "2022-12-01";

        public static class DATAFIELD
        {
            /// <summary>
            /// The only field that declares Required and Min; no other field has either member, so
            /// code that reads them must cope with their absence. Len 4 fits the four-digit Min
            /// "1940" exactly.
            /// </summary>
            public static class monYear
            {
                /// <summary>
                /// Across all fields, Type takes only three values: "int", "string" or "date".
                /// </summary>
                public const string Type = "int";
                public const string Required = "yes";
                public const string Ndx = "0";
                public const string Len = "4";
                public const string Min = "1940";
            }

            /// <summary>
            /// For "int" fields, Len caps the widest value that fits: 7 characters here allow at
            /// most 9,999,999.
            /// </summary>
            public static class orgCode
            {
                public const string Type = "int";
                public const string Ndx = "4";
                public const string Len = "7";
            }

            public static class facCode
            {
                public const string Type = "string";
                public const string Ndx = "11";
                public const string Len = "15";
            }

            public static class facTypeCode
            {
                public const string Type = "string";
                public const string Ndx = "26";
                public const string Len = "2";
            }

            public static class operationPhase
            {
                public const string Type = "string";
                public const string Ndx = "28";
                public const string Len = "1";
            }

            /// <summary>
            /// Len 15 allows values up to 999,999,999,999,999, far beyond Int32.MaxValue of
            /// 2,147,483,647. Reading this "int" as a 32-bit integer therefore overflows for long
            /// values, while a 64-bit long holds the full width.
            /// </summary>
            public static class idNumber
            {
                public const string Type = "int";
                public const string Ndx = "29";
                public const string Len = "15";
            }

            public static class idType
            {
                public const string Type = "string";
                public const string Ndx = "44";
                public const string Len = "3";
            }

            /// <summary>
            /// The name fields take 80 characters in all, from 47 to 126: firstName 30, middleName
            /// 20 and lastName 30. Longer names do not fit.
            /// </summary>
            public static class firstName
            {
                public const string Type = "string";
                public const string Ndx = "47";
                public const string Len = "30";
            }

            public static class middleName
            {
                public const string Type = "string";
                public const string Ndx = "77";
                public const string Len = "20";
            }

            public static class lastName
            {
                public const string Type = "string";
                public const string Ndx = "97";
                public const string Len = "30";
            }

            /// <summary>
            /// The only field typed "date". monStartDate and monEndDate have the same Len 8 but are
            /// typed "string", so logic keyed on Type treats them as plain text.
            /// </summary>
            public static class birthDate
            {
                public const string Type = "date";
                public const string Ndx = "127";
                public const string Len = "8";
            }

            public static class Gender
            {
                public const string Type = "int";
                public const string Ndx = "135";
                public const string Len = "1";
            }

            public static class occCode
            {
                public const string Type = "int";
                public const string Ndx = "136";
                public const string Len = "3";
            }

            public static class monStatus
            {
                public const string Type = "int";
                public const string Ndx = "139";
                public const string Len = "1";
            }

            public static class exposureType
            {
                public const string Type = "string";
                public const string Ndx = "140";
                public const string Len = "1";
            }

            public static class monStartDate
            {
                public const string Type = "string";
                public const string Ndx = "141";
                public const string Len = "8";
            }

            public static class monEndDate
            {
                public const string Type = "string";
                public const string Ndx = "149";
                public const string Len = "8";
            }

            /// <summary>
            /// The first field carrying Max. Its limit "5000" is a tenth of the "50000" that most
            /// other Max fields use. Len 7 would allow up to 9,999,999, so Max, not Len, is the
            /// tighter bound here.
            /// </summary>
            public static class EDTotal
            {
                public const string Type = "int";
                public const string Ndx = "157";
                public const string Len = "7";
                public const string Max = "5000";
            }

            /// <summary>
            /// From EDTotal to CEDCode, each 7-wide value is followed by a 2-wide Code field, a
            /// stride of 9: EDTotal at 157, EDNeutron at 166, EqDEye at 175, and so on through CED
            /// at 229.
            /// </summary>
            public static class EDTotalCode
            {
                public const string Type = "int";
                public const string Ndx = "164";
                public const string Len = "2";
            }

            /// <summary>
            /// Unlike most value fields in this run, EDNeutron has no Max, so no upper limit is set
            /// for it here.
            /// </summary>
            public static class EDNeutron
            {
                public const string Type = "int";
                public const string Ndx = "166";
                public const string Len = "7";
            }

            public static class EDNeutronCode
            {
                public const string Type = "int";
                public const string Ndx = "173";
                public const string Len = "2";
            }

            public static class EqDEye
            {
                public const string Type = "int";
                public const string Ndx = "175";
                public const string Len = "7";
                public const string Max = "50000";
            }

            public static class EqDEyeCode
            {
                public const string Type = "int";
                public const string Ndx = "182";
                public const string Len = "2";
            }

            public static class EqDSKWB
            {
                public const string Type = "int";
                public const string Ndx = "184";
                public const string Len = "7";
                public const string Max = "50000";
            }

            public static class EqDSKWBCode
            {
                public const string Type = "int";
                public const string Ndx = "191";
                public const string Len = "2";
            }

            public static class EqDUR
            {
                public const string Type = "int";
                public const string Ndx = "193";
                public const string Len = "7";
                public const string Max = "50000";
            }

            public static class EqDURCode
            {
                public const string Type = "int";
                public const string Ndx = "200";
                public const string Len = "2";
            }

            public static class EqDUL
            {
                public const string Type = "int";
                public const string Ndx = "202";
                public const string Len = "7";
                public const string Max = "50000";
            }

            public static class EqDULCode
            {
                public const string Type = "int";
                public const string Ndx = "209";
                public const string Len = "2";
            }

            public static class EqDLR
            {
                public const string Type = "int";
                public const string Ndx = "211";
                public const string Len = "7";
                public const string Max = "50000";
            }

            public static class EqDLRCode
            {
                public const string Type = "int";
                public const string Ndx = "218";
                public const string Len = "2";
            }

            public static class EqDLL
            {
                public const string Type = "int";
                public const string Ndx = "220";
                public const string Len = "7";
                public const string Max = "50000";
            }

            public static class EqDLLCode
            {
                public const string Type = "int";
                public const string Ndx = "227";
                public const string Len = "2";
            }

            public static class CED
            {
                public const string Type = "int";
                public const string Ndx = "229";
                public const string Len = "7";
                public const string Max = "50000";
            }

            public static class CEDCode
            {
                public const string Type = "int";
                public const string Ndx = "236";
                public const string Len = "2";
            }

            /// <summary>
            /// Rad1 to Rad6 are six 7-wide int fields placed back to back from 238 up to 280. They
            /// have no Code partner and no Max.
            /// </summary>
            public static class Rad1
            {
                public const string Type = "int";
                public const string Ndx = "238";
                public const string Len = "7";
            }

            public static class Rad2
            {
                public const string Type = "int";
                public const string Ndx = "245";
                public const string Len = "7";
            }

            public static class Rad3
            {
                public const string Type = "int";
                public const string Ndx = "252";
                public const string Len = "7";
            }

            public static class Rad4
            {
                public const string Type = "int";
                public const string Ndx = "259";
                public const string Len = "7";
            }

            public static class Rad5
            {
                public const string Type = "int";
                public const string Ndx = "266";
                public const string Len = "7";
            }

            public static class Rad6
            {
                public const string Type = "int";
                public const string Ndx = "273";
                public const string Len = "7";
            }

            /// <summary>
            /// From here through CEqDRemainder, each field is 7 wide with Max "50000". In Ndx order
            /// they run from 280 to 371, where TED starts.
            /// </summary>
            public static class CEqDGonads
            {
                public const string Type = "int";
                public const string Ndx = "280";
                public const string Len = "7";
                public const string Max = "50000";
            }

            public static class CEqDBreasts
            {
                public const string Type = "int";
                public const string Ndx = "287";
                public const string Len = "7";
                public const string Max = "50000";
            }

            public static class CEqDRedBoneMarrow
            {
                public const string Type = "int";
                public const string Ndx = "294";
                public const string Len = "7";
                public const string Max = "50000";
            }

            public static class CEqDLungs
            {
                public const string Type = "int";
                public const string Ndx = "301";
                public const string Len = "7";
                public const string Max = "50000";
            }

            public static class CEqDThyroid
            {
                public const string Type = "int";
                public const string Ndx = "308";
                public const string Len = "7";
                public const string Max = "50000";
            }

            public static class CEqDBoneSurface
            {
                public const string Type = "int";
                public const string Ndx = "315";
                public const string Len = "7";
                public const string Max = "50000";
            }

            public static class CEqDColon
            {
                public const string Type = "int";
                public const string Ndx = "322";
                public const string Len = "7";
                public const string Max = "50000";
            }

            public static class CEqDStomach
            {
                public const string Type = "int";
                public const string Ndx = "329";
                public const string Len = "7";
                public const string Max = "50000";
            }

            public static class CEqDLiver
            {
                public const string Type = "int";
                public const string Ndx = "343";
                public const string Len = "7";
                public const string Max = "50000";
            }

            public static class CEqDEsophagus
            {
                public const string Type = "int";
                public const string Ndx = "350";
                public const string Len = "7";
                public const string Max = "50000";
            }

            /// <summary>
            /// Declared after CEqDEsophagus, yet its Ndx 336 places it between CEqDStomach (329)
            /// and CEqDLiver (343) on the line. Declaration order and line order therefore differ
            /// from CEqDStomach to CEqDSkin, and anything walking these classes in declaration
            /// order reads them out of line order.
            /// </summary>
            public static class CEqDBladder
            {
                public const string Type = "int";
                public const string Ndx = "336";
                public const string Len = "7";
                public const string Max = "50000";
            }

            public static class CEqDSkin
            {
                public const string Type = "int";
                public const string Ndx = "357";
                public const string Len = "7";
                public const string Max = "50000";
            }

            public static class CEqDRemainder
            {
                public const string Type = "int";
                public const string Ndx = "364";
                public const string Len = "7";
                public const string Max = "50000";
            }

            /// <summary>
            /// Max "5000" matches EDTotal rather than the "50000" of the fields just before it.
            /// </summary>
            public static class TED
            {
                public const string Type = "int";
                public const string Ndx = "371";
                public const string Len = "7";
                public const string Max = "5000";
            }

            public static class TOD
            {
                public const string Type = "int";
                public const string Ndx = "378";
                public const string Len = "7";
                public const string Max = "50000";
            }

            /// <summary>
            /// The smallest limit in the layout, "500". Its Len 7 ends at 391, right before
            /// Comments.
            /// </summary>
            public static class DEFetus
            {
                public const string Type = "int";
                public const string Ndx = "385";
                public const string Len = "7";
                public const string Max = "500";
            }

            /// <summary>
            /// The last and widest field, 140 characters from 392 to 531. With MinRecordLineLength
            /// at 393, it is the only field that a line between the two length bounds can hold only
            /// in part.
            /// </summary>
            public static class Comments
            {
                public const string Type = "string";
                public const string Ndx = "392";
                public const string Len = "140";
            }
        }

        /// <summary>
        /// Bare file names with no directory part, so where they are found depends on the code that
        /// opens them. Each name ends in "2.list".
        /// </summary>
        public static class LIST
        {
            public const string MONSTATUS = "monstatus2.list";
            /// <summary>
            /// Kept alongside MONSTATUS as a separate file name, so the two lists can hold
            /// different contents.
            /// </summary>
            public const string OLDMONSTATUS = "oldmonstatus2.list";
            public const string ORGCODE = "orgcode2.list";
            public const string FACTYPE = "factype2.list";
            public const string MEASUREMENT = "measurement2.list";
            public const string PHASE = "phase2.list";
            public const string IDTYPE = "idtype2.list";
            public const string EXPOSURETYPE = "exposuretype2.list";
            public const string OCCUPATION = "occupation2.list";
            public const string RADIONUCLIDE = "radionuclide2.list";
        }

        /// <summary>
        /// Help page file names, again without any directory part.
        /// </summary>
        public const string HELP_RULES = "RulesHelp3.htm";
        public const string HELP_FORMAT = "REMSFormat3.htm";
        public const string HELP_GENERAL = "REMSViewHelp3.htm";

        /// <summary>
        /// URL_REMSINFO and URL_SUPPORT hold identical text but are separate constants, so editing
        /// one leaves the other unchanged.
        /// </summary>
        public const string URL_REMSINFO = "http://www.agency.example/csa/analysis/rems/";
        public const string URL_SUPPORT = "http://www.agency.example/csa/analysis/rems/";
        public const string URL_EXTERN_CODES = "http://www.agency.example/csa/analysis/cairs/wnew/OrgsNonSecure102209.pdf";
    }
}
