/*
 * Builds a machine fingerprint from WMI processor data and holds license-related settings. The
 * static constructor runs Load before any member is first used. Load asks cpuId for the processor
 * identifier, hashes it twice through GetHash and caches the result in _HardwareID. HardwareID
 * appends one more hash to that cached value on every read. LicenseHardwareID, Level and
 * SubTaskNum are plain settable statics.
 */
using DBSync.Language;
using System;
using System.Management;
using System.Security.Cryptography;
using System.Security.Cryptography.X509Certificates;
using System.Text;

namespace DBSync.Common {
    public static class AuthHelper {
        private static ILanguage lang => LanguageService.Instance.lang;
        public static string publicKey = "<RSAKeyValue><Modulus>yVDNw7rMPyjP1FAjm7g5dFieFkKI2wgns1aeQzvo+mMsI71h27hm7rknST0S4LRAmbkIBVtw5dsT3HVOFZD5eiZGKTfrAAoceD1h7NJz788AoZ+FQf/YpC2XkUth2A9JU9NCchdXSliBAtNiOtgLO9/kFxNRwS3jKV4Gu3HXZuk=</Modulus><Exponent>AQAB</Exponent></RSAKeyValue>";
        private static string _HardwareID;
        /// <summary>
        /// Because Load runs here, the WMI queries happen once, on first touch of the class;
        /// calling Load again recomputes the cached value.
        /// </summary>
        static AuthHelper() { Load(); }
        public static string HardwareID {
            get {
                // The suffix hashes the file-name string from Config, not the file's contents, so
                // it is the same on every machine; each half is 79 characters, so the whole value
                // is 158.
                return _HardwareID +
                    GetHash(Config.GlobalParameters_FileName);
            }
        }
        /// <summary>
        /// Hashes the UTF-8 bytes of s with SHA-256 and formats the 32-byte digest through
        /// GetHexString, which gives 79 characters.
        /// </summary>
        private static string GetHash(string s) {
            //信息摘要
            SHA256 SHA256 = new SHA256CryptoServiceProvider();
            //将字符编码为一个字节序列
            byte[] bytes_in = Encoding.UTF8.GetBytes(s);
            //计算指定字节数组的哈希值
            byte[] bytes_out = SHA256.ComputeHash(bytes_in);
            //释放由SHA256类的当前实例使用的所有资源
            SHA256.Dispose();
            //将字节数组的指定元素转换为它的等效字符串表示形式
            string result = GetHexString(bytes_out);
            return result;
        }

        /// <summary>
        /// Writes each byte as two uppercase hex digits, high nibble first, with a dash after every
        /// second byte except the last. Example: {0xAB, 0x01, 0xFF} gives "AB01-FF". After i=1 the
        /// count 2 is even and below the length, so a dash follows; after i=2 the count 3 equals
        /// the length, so none does.
        /// </summary>
        private static string GetHexString(byte[] bt) {
            string s = string.Empty;

            for (int i = 0; i < bt.Length; i++) {

                byte b = bt[i];

                int n, n1, n2;

                n = (int)b;

                n1 = n & 15;

                n2 = (n >> 4) & 15;

                if (n2 > 9)
                    s += ((char)(n2 - 10 + (int)'A')).ToString();

                else
                    s += n2.ToString();

                if (n1 > 9)
                    s += ((char)(n1 - 10 + (int)'A')).ToString();

                else
                    s += n1.ToString();

                if (i + 1 != bt.Length && (i + 1) % 2 == 0)
                    s += "-";
            }

            return s;

        }

        /// <summary>
        /// Returns the wmiProperty text of the first instance whose wmiMustBeTrue property reads
        /// "True", or "" if no instance qualifies. A read that throws is written to the console,
        /// and the loop moves on to the next instance.
        /// </summary>
        private static string identifier(string wmiClass, string wmiProperty, string wmiMustBeTrue) {
            string result = "";
            ManagementClass mc = new ManagementClass(wmiClass);

            ManagementObjectCollection moc = mc.GetInstances();
            foreach (ManagementObject mo in moc) {
                if (mo[wmiMustBeTrue].ToString() == "True") {
                    //Only get the first one
                    if (result == "") {
                        try {
                            result = mo[wmiProperty].ToString();
                            break;
                        } catch {
                            Console.WriteLine(wmiClass + "." + wmiProperty);
                            Console.WriteLine(mo.Properties);
                        }
                    }
                }
            }
            return result;
        }

        /// <summary>
        /// Works like the filtered overload with no filter: the first readable instance wins, read
        /// failures are skipped silently, and "" is returned if nothing could be read.
        /// </summary>
        private static string identifier(string wmiClass, string wmiProperty) {
            string result = "";
            ManagementClass mc = new ManagementClass(wmiClass);
            ManagementObjectCollection moc = mc.GetInstances();
            foreach (ManagementObject mo in moc) {
                //Only get the first one
                if (result == "") {
                    try {
                        result = mo[wmiProperty].ToString();
                        break;
                    } catch {
                    }
                }
            }
            return result;
        }

        /// <summary>
        /// Tries UniqueId, then ProcessorId, then Name, then Manufacturer. MaxClockSpeed is
        /// appended only when ProcessorId was empty. Example: empty UniqueId and ProcessorId, Name
        /// "X" and speed 3000 give "X3000", while a non-empty ProcessorId is returned on its own.
        /// </summary>
        private static string cpuId() {
            //Uses first CPU identifier available in order of preference
            //Don't get all identifiers, as very time consuming
            string retVal = identifier("Win32_Processor", "UniqueId");
            if (retVal == "") //If no UniqueID, use ProcessorID
            {
                retVal = identifier("Win32_Processor", "ProcessorId");
                if (retVal == "") //If no ProcessorId, use Name
                {
                    retVal = identifier("Win32_Processor", "Name");
                    if (retVal == "") //If no Name, use Manufacturer
                    {
                        retVal = identifier("Win32_Processor", "Manufacturer");
                    }
                    //Add clock speed for extra security
                    retVal += identifier("Win32_Processor", "MaxClockSpeed");
                }
            }
            return retVal;
        }

        //BIOS Identifier
        private static string biosId() {
            return identifier("Win32_BIOS", "Manufacturer")
            + identifier("Win32_BIOS", "SMBIOSBIOSVersion")
            ;
        }

        //Main physical hard drive ID
        private static string diskId() {
            return identifier("Win32_DiskDrive", "SerialNumber");
        }

        //Motherboard ID
        private static string baseId() {
            return identifier("Win32_BaseBoard", "Model")
            + identifier("Win32_BaseBoard", "Manufacturer")
            + identifier("Win32_BaseBoard", "SerialNumber");
        }

        //Primary video controller ID
        private static string videoId() {
            return identifier("Win32_VideoController", "DriverVersion")
            ;
        }

        //First enabled network card ID
        private static string macId() {
            return identifier("Win32_NetworkAdapterConfiguration", "MACAddress", "IPEnabled");
        }

        public static void Load() {
            StringBuilder hardId = new StringBuilder();
            hardId.Append(cpuId());
            // The inner hash yields the dashed 79-character text, and that text is hashed again.
            _HardwareID = GetHash(GetHash(hardId.ToString()));

        }
        public static string LicenseHardwareID { get; set; }
        public static LevelEnum Level { get; set; }
        public static int SubTaskNum { get; set; }
    }
}
