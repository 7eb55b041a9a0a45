/*
 * Wraps one Documentum REST document entry as an exporter document and writes its content files
 * into a local folder. The constructor gives the base class the entry's name, id, type-based
 * property set and version label, then passes the finished adapter to UpdatePropertiesAndAcl.
 * DownloadItem first reads the entry's own rendition flag and content size. It then takes one of
 * three paths: a virtual document's content, found through GetVirtualDocumentUrl; every content
 * entry, when renditions are exported; or primary content only. Every target path goes through
 * CombineWithinFolder, and a missing extension comes from the nested MimeTypeMap lookup of the
 * entry's "a_content_type". Each download sets PhysicalPath to its target before it starts, and
 * any download failure ends the call with false and the exception message.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using Emc.Documentum.Rest.DataModel;
using Emc.Documentum.Rest.Http.Utility;
using Emc.Documentum.Rest.Net;
using Newtonsoft.Json;
using Talnelio.Common.EcmDocumentumCloudExporter.Extensions;
using Talnelio.Common.EcmDocumentumCloudExporter.Interfaces;
using Talnelio.Common.EcmDocumentumCloudExporter.Models;
using Talnelio.Common.EcmExporter;
using Talnelio.Common.ExecutionReport;
using Document = Emc.Documentum.Rest.DataModel.Document;
using Folder = Talnelio.Common.EcmExporter.Folder;


namespace Talnelio.Common.EcmDocumentumCloudExporter.Adapters
{
    /// <summary>
    /// Exporter document backed by a Documentum REST entry. The entry is kept in _document so that
    /// DownloadItem can later read its properties, content feed and links. The base class receives
    /// only the values picked out in the constructor.
    /// </summary>
    public class DocumentumAdapter : Talnelio.Common.EcmExporter.Document, IDocumentumDocument
    {
        /// <summary>
        /// Static two-way lookup table. Its forward keys are Documentum format names such as
        /// "msw12" and MIME types such as "image/png". Format names map to short extensions, and
        /// MIME types mostly map to readable type names. BuildMappings also adds the reverse pairs,
        /// so that a value can be looked up to find a key.
        /// </summary>
        public static class MimeTypeMap
        {
            /// <summary>
            /// Returns the mapped value, or null when the key has no entry. Because keys are
            /// compared without case, "MSW12" and "msw12" both give "docx". Because of the reverse
            /// entries, "docx" gives back "msw12". An unknown key such as "foo" gives null. The
            /// first call builds the whole table. A null key makes Dictionary.TryGetValue throw
            /// ArgumentNullException.
            /// </summary>
            public static string GetDocumentType(string mimeType)
            {
                // Stays null unless the lookup succeeds. DownloadItem tests this null to decide
                // whether to append an extension to a file name that has none.
                string output = null;
                string documentType;

                // Reading Mappings.Value runs BuildMappings on the first access only. Every later
                // call reads the same dictionary.
                if (Mappings.Value.TryGetValue(mimeType, out documentType))
                {
                    output = documentType;
                }

                return output;
            }

            /// <summary>
            /// Lazy&lt;T&gt; built from a factory uses the thread-safe ExecutionAndPublication mode
            /// by default. Concurrent first calls therefore still run BuildMappings once. In that
            /// mode an exception thrown by the factory is cached and rethrown on every later access
            /// to Value.
            /// </summary>
            private static readonly Lazy<IDictionary<string, string>> Mappings = new Lazy<IDictionary<string, string>>(BuildMappings);

            /// <summary>
            /// Builds the forward table, then adds one reverse entry for each value that is not
            /// already a key. It returns one dictionary that serves both directions.
            /// </summary>
            private static IDictionary<string, string> BuildMappings()
            {
                // OrdinalIgnoreCase applies to every key, including the reverse entries added
                // below. The collection initializer calls Add for each pair, so two keys that are
                // equal ignoring case would make Add throw ArgumentException while the table is
                // being built. Format names such as "excel8book" map to extensions like "xls", and
                // those values are what DownloadItem appends to file names.
                var mappings = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase) {
            {"application/vnd.hzn-3d-crossword", "3D Crossword Plugin"},
            {"video/3gpp", "3GP"},
            {"video/3gpp2", "3GP2"},
            {"crtext", "txt"},
            {"zip", "zip"},
            {"photoshop6", "psd"},
            {"audio", "au"},
            {"jpeg", "jpeg"},
            {"html", "html"},
            {"acad",  "dwf"},
            {"wpd8", "wpd"},
            {"wpd10", "wpd"},
            {"excel8template" , "xlt"},
            {"excel8book", "xls"},
            {"excel12book", "xls"},
            {"excel12template" , "xlt"},
            {"ppt12template" , "pot"},
            {"ppt8_template" , "pot"},
            {"ppt12", "ppt"},
            {"ppt8", "ppt"},
            {"vsd", "vsd"},
            {"vsd1", "vsd"},
            {"vsd2", "vsd"},
            {"vsd3", "vsd"},
            {"vsd4", "vsd"},
            {"msw12", "docx"},
            {"msw8", "doc"},
            {"pdf", "pdf"},
            {"msw12template", "dot"},
            {"msw8template" , "dot"},
            {"application/vnd.mseq", "3GPP MSEQ File"},
            {"application/vnd.3m.post-it-notes", "3M Post It Notes"},
            {"application/vnd.3gpp.pic-bw-large", "3rd Generation Partnership Project - Pic Large"},
            {"application/vnd.3gpp.pic-bw-small", "3rd Generation Partnership Project - Pic Small"},
            {"application/vnd.3gpp.pic-bw-var", "3rd Generation Partnership Project - Pic Var"},
            {"application/vnd.3gpp2.tcap", "3rd Generation Partnership Project - Transaction Capabilities Application Part"},
            {"application/x-7z-compressed", "7-Zip"},
            {"application/x-abiword", "AbiWord"},
            {"application/x-ace-compressed", "Ace Archive"},
            {"application/vnd.americandynamics.acc", "Active Content Compression"},
            {"application/vnd.acucobol", "ACU Cobol"},
            {"application/vnd.acucorp", "ACU Cobol"},
            {"audio/adpcm", "Adaptive differential pulse-code modulation"},
            {"application/x-authorware-bin", "Adobe (Macropedia) Authorware - Binary File"},
            {"application/x-authorware-map", "Adobe (Macropedia) Authorware - Map"},
            {"application/x-authorware-seg", "Adobe (Macropedia) Authorware - Segment File"},
            {"application/vnd.adobe.air-application-installer-package+zip", "Adobe AIR Application"},
            {"application/x-shockwave-flash", "Adobe Flash"},
            {"application/vnd.adobe.fxp", "Adobe Flex Project"},
            {"application/pdf", "Adobe Portable Document Format"},
            {"application/vnd.cups-ppd", "Adobe PostScript Printer Description File Format"},
            {"application/x-director", "Adobe Shockwave Player"},
            {"application/vnd.adobe.xdp+xml", "Adobe XML Data Package"},
            {"application/vnd.adobe.xfdf", "Adobe XML Forms Data Format"},
            {"audio/x-aac", "Advanced Audio Coding (AAC)"},
            {"application/vnd.ahead.space", "Ahead AIR Application"},
            {"application/vnd.airzip.filesecure.azf", "AirZip FileSECURE"},
            {"application/vnd.airzip.filesecure.azs", "AirZip FileSECURE"},
            {"application/vnd.amazon.ebook", "Amazon Kindle eBook format"},
            {"application/vnd.amiga.ami", "AmigaDE"},
            {"application/andrew-inset", "Andrew Toolkit"},
            {"application/vnd.android.package-archive", "Android Package Archive"},
            {"application/vnd.anser-web-certificate-issue-initiation", "ANSER-WEB Terminal Client - Certificate Issue"},
            {"application/vnd.anser-web-funds-transfer-initiation", "ANSER-WEB Terminal Client - Web Funds Transfer"},
            {"application/vnd.antix.game-component", "Antix Game Player"},
            {"application/x-apple-diskimage", "Apple Disk Image"},
            {"application/vnd.apple.installer+xml", "Apple Installer Package"},
            {"application/applixware", "Applixware"},
            {"application/vnd.hhe.lesson-player", "Archipelago Lesson Player"},
            {"application/vnd.aristanetworks.swi", "Arista Networks Software Image"},
            {"text/x-asm", "Assembler Source File"},
            {"application/atomcat+xml", "Atom Publishing Protocol"},
            {"application/atomsvc+xml", "Atom Publishing Protocol Service Document"},
            {"application/atom+xml", "Atom Syndication Format"},
            {"application/pkix-attr-cert", "Attribute Certificate"},
            {"audio/x-aiff", "Audio Interchange File Format"},
            {"video/x-msvideo", "Audio Video Interleave (AVI)"},
            {"application/vnd.audiograph", "Audiograph"},
            {"image/vnd.dxf", "AutoCAD DXF"},
            {"model/vnd.dwf", "Autodesk Design Web Format (DWF)"},
            {"text/plain-bas", "BAS Partitur Format"},
            {"application/x-bcpio", "Binary CPIO Archive"},
            {"application/octet-stream", "Binary Data"},
            {"image/bmp", "Bitmap Image File"},
            {"application/x-bittorrent", "BitTorrent"},
            {"application/vnd.rim.cod", "Blackberry COD File"},
            {"application/vnd.blueice.multipass", "Blueice Research Multipass"},
            {"application/vnd.bmi", "BMI Drawing Data Interchange"},
            {"application/x-sh", "Bourne Shell Script"},
            {"image/prs.btif", "BTIF"},
            {"application/vnd.businessobjects", "BusinessObjects"},
            {"application/x-bzip", "Bzip Archive"},
            {"application/x-bzip2", "Bzip2 Archive"},
            {"application/x-csh", "C Shell Script"},
            {"text/x-c", "C Source File"},
            {"application/vnd.chemdraw+xml", "CambridgeSoft Chem Draw"},
            {"text/css", "Cascading Style Sheets (CSS)"},
            {"chemical/x-cdx", "ChemDraw eXchange file"},
            {"chemical/x-cml", "Chemical Markup Language"},
            {"chemical/x-csml", "Chemical Style Markup Language"},
            {"application/vnd.contact.cmsg", "CIM Database"},
            {"application/vnd.claymore", "Claymore Data Files"},
            {"application/vnd.clonk.c4group", "Clonk Game"},
            {"image/vnd.dvb.subtitle", "Close Captioning - Subtitle"},
            {"application/cdmi-capability", "Cloud Data Management Interface (CDMI) - Capability"},
            {"application/cdmi-container", "Cloud Data Management Interface (CDMI) - Contaimer"},
            {"application/cdmi-domain", "Cloud Data Management Interface (CDMI) - Domain"},
            {"application/cdmi-object", "Cloud Data Management Interface (CDMI) - Object"},
            {"application/cdmi-queue", "Cloud Data Management Interface (CDMI) - Queue"},
            {"application/vnd.cluetrust.cartomobile-config", "ClueTrust CartoMobile - Config"},
            {"application/vnd.cluetrust.cartomobile-config-pkg", "ClueTrust CartoMobile - Config Package"},
            {"image/x-cmu-raster", "CMU Image"},
            {"model/vnd.collada+xml", "COLLADA"},
            {"text/csv", "Comma-Seperated Values"},
            {"application/mac-compactpro", "Compact Pro"},
            {"application/vnd.wap.wmlc", "Compiled Wireless Markup Language (WMLC)"},
            {"image/cgm", "Computer Graphics Metafile"},
            {"x-conference/x-cooltalk", "CoolTalk"},
            {"image/x-cmx", "Corel Metafile Exchange (CMX)"},
            {"application/vnd.xara", "CorelXARA"},
            {"application/vnd.cosmocaller", "CosmoCaller"},
            {"application/x-cpio", "CPIO Archive"},
            {"application/vnd.crick.clicker", "CrickSoftware - Clicker"},
            {"application/vnd.crick.clicker.keyboard", "CrickSoftware - Clicker - Keyboard"},
            {"application/vnd.crick.clicker.palette", "CrickSoftware - Clicker - Palette"},
            {"application/vnd.crick.clicker.template", "CrickSoftware - Clicker - Template"},
            {"application/vnd.crick.clicker.wordbank", "CrickSoftware - Clicker - Wordbank"},
            {"application/vnd.criticaltools.wbs+xml", "Critical Tools - PERT Chart EXPERT"},
            {"application/vnd.rig.cryptonote", "CryptoNote"},
            {"chemical/x-cif", "Crystallographic Interchange Format"},
            {"chemical/x-cmdf", "CrystalMaker Data Format"},
            {"application/cu-seeme", "CU-SeeMe"},
            {"application/prs.cww", "CU-Writer"},
            {"text/vnd.curl", "Curl - Applet"},
            {"text/vnd.curl.dcurl", "Curl - Detached Applet"},
            {"text/vnd.curl.mcurl", "Curl - Manifest File"},
            {"text/vnd.curl.scurl", "Curl - Source Code"},
            {"application/vnd.curl.car", "CURL Applet"},
            {"application/vnd.curl.pcurl", "CURL Applet"},
            {"application/vnd.yellowriver-custom-menu", "CustomMenu"},
            {"application/dssc+der", "Data Structure for the Security Suitability of Cryptographic Algorithms"},
            {"application/dssc+xml", "Data Structure for the Security Suitability of Cryptographic Algorithms"},
            {"application/x-debian-package", "Debian Package"},
            {"audio/vnd.dece.audio", "DECE Audio"},
            {"image/vnd.dece.graphic", "DECE Graphic"},
            {"video/vnd.dece.hd", "DECE High Definition Video"},
            {"video/vnd.dece.mobile", "DECE Mobile Video"},
            {"video/vnd.uvvu.mp4", "DECE MP4"},
            {"video/vnd.dece.pd", "DECE PD Video"},
            {"video/vnd.dece.sd", "DECE SD Video"},
            {"video/vnd.dece.video", "DECE Video"},
            {"application/x-dvi", "Device Independent File Format (DVI)"},
            {"application/vnd.fdsn.seed", "Digital Siesmograph Networks - SEED Datafiles"},
            {"application/x-dtbook+xml", "Digital Talking Book"},
            {"application/x-dtbresource+xml", "Digital Talking Book - Resource File"},
            {"application/vnd.dvb.ait", "Digital Video Broadcasting"},
            {"application/vnd.dvb.service", "Digital Video Broadcasting"},
            {"audio/vnd.digital-winds", "Digital Winds Music"},
            {"image/vnd.djvu", "DjVu"},
            {"application/xml-dtd", "Document Type Definition"},
            {"application/vnd.dolby.mlp", "Dolby Meridian Lossless Packing"},
            {"application/x-doom", "Doom Video Game"},
            {"application/vnd.dpgraph", "DPGraph"},
            {"audio/vnd.dra", "DRA Audio"},
            {"application/vnd.dreamfactory", "DreamFactory"},
            {"audio/vnd.dts", "DTS Audio"},
            {"audio/vnd.dts.hd", "DTS High Definition Audio"},
            {"image/vnd.dwg", "DWG Drawing"},
            {"application/vnd.dynageo", "DynaGeo"},
            {"application/ecmascript", "ECMAScript"},
            {"application/vnd.ecowin.chart", "EcoWin Chart"},
            {"image/vnd.fujixerox.edmics-mmr", "EDMICS 2000"},
            {"image/vnd.fujixerox.edmics-rlc", "EDMICS 2000"},
            {"application/exi", "Efficient XML Interchange"},
            {"application/vnd.proteus.magazine", "EFI Proteus"},
            {"application/epub+zip", "Electronic Publication"},
            {"message/rfc822", "Email Message"},
            {"application/vnd.enliven", "Enliven Viewer"},
            {"application/vnd.is-xpr", "Express by Infoseek"},
            {"image/vnd.xiff", "eXtended Image File Format (XIFF)"},
            {"application/vnd.xfdl", "Extensible Forms Description Language"},
            {"application/emma+xml", "Extensible MultiModal Annotation"},
            {"application/vnd.ezpix-album", "EZPix Secure Photo Album"},
            {"application/vnd.ezpix-package", "EZPix Secure Photo Album"},
            {"image/vnd.fst", "FAST Search & Transfer ASA"},
            {"video/vnd.fvt", "FAST Search & Transfer ASA"},
            {"image/vnd.fastbidsheet", "FastBid Sheet"},
            {"application/vnd.denovo.fcselayout-link", "FCS Express Layout Link"},
            {"video/x-f4v", "Flash Video"},
            {"video/x-flv", "Flash Video"},
            {"image/vnd.fpx", "FlashPix"},
            {"image/vnd.net-fpx", "FlashPix"},
            {"text/vnd.fmi.flexstor", "FLEXSTOR"},
            {"video/x-fli", "FLI/FLC Animation Format"},
            {"application/vnd.fluxtime.clip", "FluxTime Clip"},
            {"application/vnd.fdf", "Forms Data Format"},
            {"text/x-fortran", "Fortran Source File"},
            {"application/vnd.mif", "FrameMaker Interchange Format"},
            {"application/vnd.framemaker", "FrameMaker Normal Format"},
            {"image/x-freehand", "FreeHand MX"},
            {"application/vnd.fsc.weblaunch", "Friendly Software Corporation"},
            {"application/vnd.frogans.fnc", "Frogans Player"},
            {"application/vnd.frogans.ltf", "Frogans Player"},
            {"application/vnd.fujixerox.ddd", "Fujitsu - Xerox 2D CAD Data"},
            {"application/vnd.fujixerox.docuworks", "Fujitsu - Xerox DocuWorks"},
            {"application/vnd.fujixerox.docuworks.binder", "Fujitsu - Xerox DocuWorks Binder"},
            {"application/vnd.fujitsu.oasys", "Fujitsu Oasys"},
            {"application/vnd.fujitsu.oasys2", "Fujitsu Oasys"},
            {"application/vnd.fujitsu.oasys3", "Fujitsu Oasys"},
            {"application/vnd.fujitsu.oasysgp", "Fujitsu Oasys"},
            {"application/vnd.fujitsu.oasysprs", "Fujitsu Oasys"},
            {"application/x-futuresplash", "FutureSplash Animator"},
            {"application/vnd.fuzzysheet", "FuzzySheet"},
            {"image/g3fax", "G3 Fax Image"},
            {"application/vnd.gmx", "GameMaker ActiveX"},
            {"model/vnd.gtw", "Gen-Trix Studio"},
            {"application/vnd.genomatix.tuxedo", "Genomatix Tuxedo Framework"},
            {"application/vnd.geogebra.file", "GeoGebra"},
            {"application/vnd.geogebra.tool", "GeoGebra"},
            {"model/vnd.gdl", "Geometric Description Language (GDL)"},
            {"application/vnd.geometry-explorer", "GeoMetry Explorer"},
            {"application/vnd.geonext", "GEONExT and JSXGraph"},
            {"application/vnd.geoplan", "GeoplanW"},
            {"application/vnd.geospace", "GeospacW"},
            {"application/x-font-ghostscript", "Ghostscript Font"},
            {"application/x-font-bdf", "Glyph Bitmap Distribution Format"},
            {"application/x-gtar", "GNU Tar Files"},
            {"application/x-texinfo", "GNU Texinfo Document"},
            {"application/x-gnumeric", "Gnumeric"},
            {"application/vnd.google-earth.kml+xml", "Google Earth - KML"},
            {"application/vnd.google-earth.kmz", "Google Earth - Zipped KML"},
            {"application/vnd.grafeq", "GrafEq"},
            {"image/gif", "Graphics Interchange Format"},
            {"text/vnd.graphviz", "Graphviz"},
            {"application/vnd.groove-account", "Groove - Account"},
            {"application/vnd.groove-help", "Groove - Help"},
            {"application/vnd.groove-identity-message", "Groove - Identity Message"},
            {"application/vnd.groove-injector", "Groove - Injector"},
            {"application/vnd.groove-tool-message", "Groove - Tool Message"},
            {"application/vnd.groove-tool-template", "Groove - Tool Template"},
            {"application/vnd.groove-vcard", "Groove - Vcard"},
            {"video/h261", "H.261"},
            {"video/h263", "H.263"},
            {"video/h264", "H.264"},
            {"application/vnd.hp-hpid", "Hewlett Packard Instant Delivery"},
            {"application/vnd.hp-hps", "Hewlett-Packard's WebPrintSmart"},
            {"application/x-hdf", "Hierarchical Data Format"},
            {"audio/vnd.rip", "Hit'n'Mix"},
            {"application/vnd.hbci", "Homebanking Computer Interface (HBCI)"},
            {"application/vnd.hp-jlyt", "HP Indigo Digital Press - Job Layout Languate"},
            {"application/vnd.hp-pcl", "HP Printer Command Language"},
            {"application/vnd.hp-hpgl", "HP-GL/2 and HP RTL"},
            {"application/vnd.yamaha.hv-script", "HV Script"},
            {"application/vnd.yamaha.hv-dic", "HV Voice Dictionary"},
            {"application/vnd.yamaha.hv-voice", "HV Voice Parameter"},
            {"application/vnd.hydrostatix.sof-data", "Hydrostatix Master Suite"},
            {"application/hyperstudio", "Hyperstudio"},
            {"application/vnd.hal+xml", "Hypertext Application Language"},
            {"text/html", "HyperText Markup Language (HTML)"},
            {"application/vnd.ibm.rights-management", "IBM DB2 Rights Manager"},
            {"application/vnd.ibm.secure-container", "IBM Electronic Media Management System - Secure Container"},
            {"text/calendar", "iCalendar"},
            {"application/vnd.iccprofile", "ICC profile"},
            {"image/x-icon", "Icon Image"},
            {"application/vnd.igloader", "igLoader"},
            {"image/ief", "Image Exchange Format"},
            {"application/vnd.immervision-ivp", "ImmerVision PURE Players"},
            {"application/vnd.immervision-ivu", "ImmerVision PURE Players"},
            {"application/reginfo+xml", "IMS Networks"},
            {"text/vnd.in3d.3dml", "In3D - 3DML"},
            {"text/vnd.in3d.spot", "In3D - 3DML"},
            {"model/iges", "Initial Graphics Exchange Specification (IGES)"},
            {"application/vnd.intergeo", "Interactive Geometry Software"},
            {"application/vnd.cinderella", "Interactive Geometry Software Cinderella"},
            {"application/vnd.intercon.formnet", "Intercon FormNet"},
            {"application/vnd.isac.fcs", "International Society for Advancement of Cytometry"},
            {"application/ipfix", "Internet Protocol Flow Information Export"},
            {"application/pkix-cert", "Internet Public Key Infrastructure - Certificate"},
            {"application/pkixcmp", "Internet Public Key Infrastructure - Certificate Management Protocole"},
            {"application/pkix-crl", "Internet Public Key Infrastructure - Certificate Revocation Lists"},
            {"application/pkix-pkipath", "Internet Public Key Infrastructure - Certification Path"},
            {"application/vnd.insors.igm", "IOCOM Visimeet"},
            {"application/vnd.ipunplugged.rcprofile", "IP Unplugged Roaming Client"},
            {"application/vnd.irepository.package+xml", "iRepository / Lucidoc Editor"},
            {"text/vnd.sun.j2me.app-descriptor", "J2ME App Descriptor"},
            {"application/java-archive", "Java Archive"},
            {"application/java-vm", "Java Bytecode File"},
            {"application/x-java-jnlp-file", "Java Network Launching Protocol"},
            {"application/java-serialized-object", "Java Serialized Object"},
            {"text/x-java-source,java", "Java Source File"},
            {"application/javascript", "JavaScript"},
            {"application/json", "JavaScript Object Notation (JSON)"},
            {"application/vnd.joost.joda-archive", "Joda Archive"},
            {"video/jpm", "JPEG 2000 Compound Image File Format"},
            {"image/jpeg", "JPEG Image"},
            {"image/x-citrix-jpeg", "JPEG Image (Citrix client)"},
            {"image/pjpeg", "JPEG Image (Progressive)"},
            {"video/jpeg", "JPGVideo"},
            {"application/vnd.kahootz", "Kahootz"},
            {"application/vnd.chipnuts.karaoke-mmd", "Karaoke on Chipnuts Chipsets"},
            {"application/vnd.kde.karbon", "KDE KOffice Office Suite - Karbon"},
            {"application/vnd.kde.kchart", "KDE KOffice Office Suite - KChart"},
            {"application/vnd.kde.kformula", "KDE KOffice Office Suite - Kformula"},
            {"application/vnd.kde.kivio", "KDE KOffice Office Suite - Kivio"},
            {"application/vnd.kde.kontour", "KDE KOffice Office Suite - Kontour"},
            {"application/vnd.kde.kpresenter", "KDE KOffice Office Suite - Kpresenter"},
            {"application/vnd.kde.kspread", "KDE KOffice Office Suite - Kspread"},
            {"application/vnd.kde.kword", "KDE KOffice Office Suite - Kword"},
            {"application/vnd.kenameaapp", "Kenamea App"},
            {"application/vnd.kidspiration", "Kidspiration"},
            {"application/vnd.kinar", "Kinar Applications"},
            {"application/vnd.kodak-descriptor", "Kodak Storyshare"},
            {"application/vnd.las.las+xml", "Laser App Enterprise"},
            {"application/x-latex", "LaTeX"},
            {"application/vnd.llamagraphics.life-balance.desktop", "Life Balance - Desktop Edition"},
            {"application/vnd.llamagraphics.life-balance.exchange+xml", "Life Balance - Exchange Format"},
            {"application/vnd.jam", "Lightspeed Audio Lab"},
            {"application/vnd.lotus-1-2-3", "Lotus 1-2-3"},
            {"application/vnd.lotus-approach", "Lotus Approach"},
            {"application/vnd.lotus-freelance", "Lotus Freelance"},
            {"application/vnd.lotus-notes", "Lotus Notes"},
            {"application/vnd.lotus-organizer", "Lotus Organizer"},
            {"application/vnd.lotus-screencam", "Lotus Screencam"},
            {"application/vnd.lotus-wordpro", "Lotus Wordpro"},
            {"audio/vnd.lucent.voice", "Lucent Voice"},
            {"audio/x-mpegurl", "M3U (Multimedia Playlist)"},
            {"video/x-m4v", "M4v"},
            {"video/x-matroska ", "Matroska "},
            {"application/mac-binhex40", "Macintosh BinHex 4.0"},
            {"application/vnd.macports.portpkg", "MacPorts Port System"},
            {"application/vnd.osgeo.mapguide.package", "MapGuide DBXML"},
            {"application/marc", "MARC Formats"},
            {"application/marcxml+xml", "MARC21 XML Schema"},
            {"application/mxf", "Material Exchange Format"},
            {"application/vnd.wolfram.player", "Mathematica Notebook Player"},
            {"application/mathematica", "Mathematica Notebooks"},
            {"application/mathml+xml", "Mathematical Markup Language"},
            {"application/mbox", "Mbox database files"},
            {"application/vnd.medcalcdata", "MedCalc"},
            {"application/mediaservercontrol+xml", "Media Server Control Markup Language"},
            {"application/vnd.mediastation.cdkey", "MediaRemote"},
            {"application/vnd.mfer", "Medical Waveform Encoding Format"},
            {"application/vnd.mfmp", "Melody Format for Mobile Platform"},
            {"model/mesh", "Mesh Data Type"},
            {"application/mads+xml", "Metadata Authority Description Schema"},
            {"application/mets+xml", "Metadata Encoding and Transmission Standard"},
            {"application/mods+xml", "Metadata Object Description Schema"},
            {"application/metalink4+xml", "Metalink"},
            {"application/vnd.mcd", "Micro CADAM Helix D&D"},
            {"application/vnd.micrografx.flo", "Micrografx"},
            {"application/vnd.micrografx.igx", "Micrografx iGrafx Professional"},
            {"application/vnd.eszigno3+xml", "MICROSEC e-Szign¢"},
            {"application/x-msaccess", "Microsoft Access"},
            {"video/x-ms-asf", "Microsoft Advanced Systems Format (ASF)"},
            {"application/x-msdownload", "Microsoft Application"},
            {"application/vnd.ms-artgalry", "Microsoft Artgalry"},
            {"application/vnd.ms-cab-compressed", "Microsoft Cabinet File"},
            {"application/vnd.ms-ims", "Microsoft Class Server"},
            {"application/x-ms-application", "Microsoft ClickOnce"},
            {"application/x-msclip", "Microsoft Clipboard Clip"},
            {"image/vnd.ms-modi", "Microsoft Document Imaging Format"},
            {"application/vnd.ms-fontobject", "Microsoft Embedded OpenType"},
            {"application/vnd.ms-excel", "Microsoft Excel"},
            {"application/vnd.ms-excel.addin.macroenabled.12", "Microsoft Excel - Add-In File"},
            {"application/vnd.ms-excel.sheet.binary.macroenabled.12", "Microsoft Excel - Binary Workbook"},
            {"application/vnd.ms-excel.template.macroenabled.12", "Microsoft Excel - Macro-Enabled Template File"},
            {"application/vnd.ms-excel.sheet.macroenabled.12", "Microsoft Excel - Macro-Enabled Workbook"},
            {"application/vnd.ms-htmlhelp", "Microsoft Html Help File"},
            {"application/x-mscardfile", "Microsoft Information Card"},
            {"application/vnd.ms-lrm", "Microsoft Learning Resource Module"},
            {"application/x-msmediaview", "Microsoft MediaView"},
            {"application/x-msmoney", "Microsoft Money"},
            {"application/vnd.openxmlformats-officedocument.presentationml.presentation", "Microsoft Office - OOXML - Presentation"},
            {"application/vnd.openxmlformats-officedocument.presentationml.pre", "Microsoft Office - OOXML - Presentation"},
            {"application/vnd.openxmlformats-officedocument.presentationml.slide", "Microsoft Office - OOXML - Presentation (Slide)"},
            {"application/vnd.openxmlformats-officedocument.presentationml.slideshow", "Microsoft Office - OOXML - Presentation (Slideshow)"},
            {"application/vnd.openxmlformats-officedocument.presentationml.template", "Microsoft Office - OOXML - Presentation Template"},
            {"application/vnd.openxmlformats-officedocument.spreadsheetml.sheet", "Microsoft Office - OOXML - Spreadsheet"},
            {"application/vnd.openxmlformats-officedocument.spreadsheetml.shee", "Microsoft Office - OOXML - Spreadsheet"},
            {"application/vnd.openxmlformats-officedocument.spreadsheetml.template", "Microsoft Office - OOXML - Spreadsheet Template"},
            {"application/vnd.openxmlformats-officedocument.wordprocessingml.document", "Microsoft Office - OOXML - Word Document"},
            {"application/vnd.openxmlformats-officedocument.wordprocessingml.d", "Microsoft Office - OOXML - Word Document"},
            {"application/vnd.openxmlformats-officedocument.wordprocessingml.template", "Microsoft Office - OOXML - Word Document Template"},
            {"application/x-msbinder", "Microsoft Office Binder"},
            {"application/vnd.ms-officetheme", "Microsoft Office System Release Theme"},
            {"application/onenote", "Microsoft OneNote"},
            {"audio/vnd.ms-playready.media.pya", "Microsoft PlayReady Ecosystem"},
            {"video/vnd.ms-playready.media.pyv", "Microsoft PlayReady Ecosystem Video"},
            {"application/vnd.ms-powerpoint", "Microsoft PowerPoint"},
            {"application/vnd.ms-powerpoint.addin.macroenabled.12", "Microsoft PowerPoint - Add-in file"},
            {"application/vnd.ms-powerpoint.slide.macroenabled.12", "Microsoft PowerPoint - Macro-Enabled Open XML Slide"},
            {"application/vnd.ms-powerpoint.presentation.macroenabled.12", "Microsoft PowerPoint - Macro-Enabled Presentation File"},
            {"application/vnd.ms-powerpoint.slideshow.macroenabled.12", "Microsoft PowerPoint - Macro-Enabled Slide Show File"},
            {"application/vnd.ms-powerpoint.template.macroenabled.12", "Microsoft PowerPoint - Macro-Enabled Template File"},
            {"application/vnd.ms-project", "Microsoft Project"},
            {"application/x-mspublisher", "Microsoft Publisher"},
            {"application/x-msschedule", "Microsoft Schedule+"},
            {"application/x-silverlight-app", "Microsoft Silverlight"},
            {"application/vnd.ms-pki.stl", "Microsoft Trust UI Provider - Certificate Trust Link"},
            {"application/vnd.ms-pki.seccat", "Microsoft Trust UI Provider - Security Catalog"},
            {"application/vnd.visio", "Microsoft Visio"},
            {"application/vnd.visio2013", "Microsoft Visio 2013"},
            {"video/x-ms-wm", "Microsoft Windows Media"},
            {"audio/x-ms-wma", "Microsoft Windows Media Audio"},
            {"audio/x-ms-wax", "Microsoft Windows Media Audio Redirector"},
            {"video/x-ms-wmx", "Microsoft Windows Media Audio/Video Playlist"},
            {"application/x-ms-wmd", "Microsoft Windows Media Player Download Package"},
            {"application/vnd.ms-wpl", "Microsoft Windows Media Player Playlist"},
            {"application/x-ms-wmz", "Microsoft Windows Media Player Skin Package"},
            {"video/x-ms-wmv", "Microsoft Windows Media Video"},
            {"video/x-ms-wvx", "Microsoft Windows Media Video Playlist"},
            {"application/x-msmetafile", "Microsoft Windows Metafile"},
            {"application/x-msterminal", "Microsoft Windows Terminal Services"},
            {"application/msword", "Microsoft Word"},
            {"application/vnd.ms-word.document.macroenabled.12", "Microsoft Word - Macro-Enabled Document"},
            {"application/vnd.ms-word.template.macroenabled.12", "Microsoft Word - Macro-Enabled Template"},
            {"application/x-mswrite", "Microsoft Wordpad"},
            {"application/vnd.ms-works", "Microsoft Works"},
            {"application/x-ms-xbap", "Microsoft XAML Browser Application"},
            {"application/vnd.ms-xpsdocument", "Microsoft XML Paper Specification"},
            {"audio/midi", "MIDI - Musical Instrument Digital Interface"},
            {"application/vnd.ibm.minipay", "MiniPay"},
            {"application/vnd.ibm.modcap", "MO:DCA-P"},
            {"application/vnd.jcp.javame.midlet-rms", "Mobile Information Device Profile"},
            {"application/vnd.tmobile-livetv", "MobileTV"},
            {"application/x-mobipocket-ebook", "Mobipocket"},
            {"application/vnd.mobius.mbk", "Mobius Management Systems - Basket file"},
            {"application/vnd.mobius.dis", "Mobius Management Systems - Distribution Database"},
            {"application/vnd.mobius.plc", "Mobius Management Systems - Policy Definition Language File"},
            {"application/vnd.mobius.mqy", "Mobius Management Systems - Query File"},
            {"application/vnd.mobius.msl", "Mobius Management Systems - Script Language"},
            {"application/vnd.mobius.txf", "Mobius Management Systems - Topic Index File"},
            {"application/vnd.mobius.daf", "Mobius Management Systems - UniversalArchive"},
            {"text/vnd.fly", "mod_fly / fly.cgi"},
            {"application/vnd.mophun.certificate", "Mophun Certificate"},
            {"application/vnd.mophun.application", "Mophun VM"},
            {"video/mj2", "Motion JPEG 2000"},
            {"audio/mpeg", "MPEG Audio"},
            {"video/vnd.mpegurl", "MPEG Url"},
            {"video/mpeg", "MPEG Video"},
            {"application/mp21", "MPEG-21"},
            {"audio/mp4", "MPEG-4 Audio"},
            {"video/mp4", "MPEG-4 Video"},
            {"application/mp4", "MPEG4"},
            {"application/vnd.apple.mpegurl", "Multimedia Playlist Unicode"},
            {"application/vnd.musician", "MUsical Score Interpreted Code Invented for the ASCII designation of Notation"},
            {"application/vnd.muvee.style", "Muvee Automatic Video Editing"},
            {"application/xv+xml", "MXML"},
            {"application/vnd.nokia.n-gage.data", "N-Gage Game Data"},
            {"application/vnd.nokia.n-gage.symbian.install", "N-Gage Game Installer"},
            {"application/x-dtbncx+xml", "Navigation Control file for XML (for ePub)"},
            {"application/x-netcdf", "Network Common Data Form (NetCDF)"},
            {"application/vnd.neurolanguage.nlu", "neuroLanguage"},
            {"application/vnd.dna", "New Moon Liftoff/DNA"},
            {"application/vnd.noblenet-directory", "NobleNet Directory"},
            {"application/vnd.noblenet-sealer", "NobleNet Sealer"},
            {"application/vnd.noblenet-web", "NobleNet Web"},
            {"application/vnd.nokia.radio-preset", "Nokia Radio Application - Preset"},
            {"application/vnd.nokia.radio-presets", "Nokia Radio Application - Preset"},
            {"text/n3", "Notation3"},
            {"application/vnd.novadigm.edm", "Novadigm's RADIA and EDM products"},
            {"application/vnd.novadigm.edx", "Novadigm's RADIA and EDM products"},
            {"application/vnd.novadigm.ext", "Novadigm's RADIA and EDM products"},
            {"application/vnd.flographit", "NpGraphIt"},
            {"audio/vnd.nuera.ecelp4800", "Nuera ECELP 4800"},
            {"audio/vnd.nuera.ecelp7470", "Nuera ECELP 7470"},
            {"audio/vnd.nuera.ecelp9600", "Nuera ECELP 9600"},
            {"application/oda", "Office Document Architecture"},
            {"application/ogg", "Ogg"},
            {"audio/ogg", "Ogg Audio"},
            {"video/ogg", "Ogg Video"},
            {"application/vnd.oma.dd2+xml", "OMA Download Agents"},
            {"application/vnd.oasis.opendocument.text-web", "Open Document Text Web"},
            {"application/oebps-package+xml", "Open eBook Publication Structure"},
            {"application/vnd.intu.qbo", "Open Financial Exchange"},
            {"application/vnd.openofficeorg.extension", "Open Office Extension"},
            {"application/vnd.yamaha.openscoreformat", "Open Score Format"},
            {"audio/webm", "Open Web Media Project - Audio"},
            {"video/webm", "Open Web Media Project - Video"},
            {"application/vnd.oasis.opendocument.chart", "OpenDocument Chart"},
            {"application/vnd.oasis.opendocument.chart-template", "OpenDocument Chart Template"},
            {"application/vnd.oasis.opendocument.database", "OpenDocument Database"},
            {"application/vnd.oasis.opendocument.formula", "OpenDocument Formula"},
            {"application/vnd.oasis.opendocument.formula-template", "OpenDocument Formula Template"},
            {"application/vnd.oasis.opendocument.graphics", "OpenDocument Graphics"},
            {"application/vnd.oasis.opendocument.graphics-template", "OpenDocument Graphics Template"},
            {"application/vnd.oasis.opendocument.image", "OpenDocument Image"},
            {"application/vnd.oasis.opendocument.image-template", "OpenDocument Image Template"},
            {"application/vnd.oasis.opendocument.presentation", "OpenDocument Presentation"},
            {"application/vnd.oasis.opendocument.presentation-template", "OpenDocument Presentation Template"},
            {"application/vnd.oasis.opendocument.spreadsheet", "OpenDocument Spreadsheet"},
            {"application/vnd.oasis.opendocument.spreadsheet-template", "OpenDocument Spreadsheet Template"},
            {"application/vnd.oasis.opendocument.text", "OpenDocument Text"},
            {"application/vnd.oasis.opendocument.text-master", "OpenDocument Text Master"},
            {"application/vnd.oasis.opendocument.text-template", "OpenDocument Text Template"},
            {"image/ktx", "OpenGL Textures (KTX)"},
            {"application/vnd.sun.xml.calc", "OpenOffice - Calc (Spreadsheet)"},
            {"application/vnd.sun.xml.calc.template", "OpenOffice - Calc Template (Spreadsheet)"},
            {"application/vnd.sun.xml.draw", "OpenOffice - Draw (Graphics)"},
            {"application/vnd.sun.xml.draw.template", "OpenOffice - Draw Template (Graphics)"},
            {"application/vnd.sun.xml.impress", "OpenOffice - Impress (Presentation)"},
            {"application/vnd.sun.xml.impress.template", "OpenOffice - Impress Template (Presentation)"},
            {"application/vnd.sun.xml.math", "OpenOffice - Math (Formula)"},
            {"application/vnd.sun.xml.writer", "OpenOffice - Writer (Text - HTML)"},
            {"application/vnd.sun.xml.writer.global", "OpenOffice - Writer (Text - HTML)"},
            {"application/vnd.sun.xml.writer.template", "OpenOffice - Writer Template (Text - HTML)"},
            {"application/x-font-otf", "OpenType Font File"},
            {"application/vnd.yamaha.openscoreformat.osfpvg+xml", "OSFPVG"},
            {"application/vnd.osgi.dp", "OSGi Deployment Package"},
            {"application/vnd.palm", "PalmOS Data"},
            {"text/x-pascal", "Pascal Source File"},
            {"application/vnd.pawaafile", "PawaaFILE"},
            {"application/vnd.hp-pclxl", "PCL 6 Enhanced (Formely PCL XL)"},
            {"application/vnd.picsel", "Pcsel eFIF File"},
            {"image/x-pcx", "PCX Image"},
            {"image/vnd.adobe.photoshop", "Photoshop Document"},
            {"application/pics-rules", "PICSRules"},
            {"image/x-pict", "PICT Image"},
            {"application/x-chat", "pIRCh"},
            {"application/pkcs10", "PKCS #10 - Certification Request Standard"},
            {"application/x-pkcs12", "PKCS #12 - Personal Information Exchange Syntax Standard"},
            {"application/pkcs7-mime", "PKCS #7 - Cryptographic Message Syntax Standard"},
            {"application/pkcs7-signature", "PKCS #7 - Cryptographic Message Syntax Standard"},
            {"application/x-pkcs7-certreqresp", "PKCS #7 - Cryptographic Message Syntax Standard (Certificate Request Response)"},
            {"application/x-pkcs7-certificates", "PKCS #7 - Cryptographic Message Syntax Standard (Certificates)"},
            {"application/pkcs8", "PKCS #8 - Private-Key Information Syntax Standard"},
            {"application/vnd.pocketlearn", "PocketLearn Viewers"},
            {"image/x-portable-anymap", "Portable Anymap Image"},
            {"image/x-portable-bitmap", "Portable Bitmap Format"},
            {"application/x-font-pcf", "Portable Compiled Format"},
            {"application/font-tdpfr", "Portable Font Resource"},
            {"application/x-chess-pgn", "Portable Game Notation (Chess Games)"},
            {"image/x-portable-graymap", "Portable Graymap Format"},
            {"image/png", "Portable Network Graphics (PNG)"},
            {"image/x-citrix-png", "Portable Network Graphics (PNG) (Citrix client)"},
            {"image/x-png", "Portable Network Graphics (PNG) (x-token)"},
            {"image/x-portable-pixmap", "Portable Pixmap Format"},
            {"application/pskc+xml", "Portable Symmetric Key Container"},
            {"application/vnd.ctc-posml", "PosML"},
            {"application/postscript", "PostScript"},
            {"application/x-font-type1", "PostScript Fonts"},
            {"application/vnd.powerbuilder6", "PowerBuilder"},
            {"application/pgp-encrypted", "Pretty Good Privacy"},
            {"application/pgp-signature", "Pretty Good Privacy - Signature"},
            {"application/vnd.previewsystems.box", "Preview Systems ZipLock/VBox"},
            {"application/vnd.pvi.ptid1", "Princeton Video Image"},
            {"application/pls+xml", "Pronunciation Lexicon Specification"},
            {"application/vnd.pg.format", "Proprietary P&G Standard Reporting System"},
            {"application/vnd.pg.osasli", "Proprietary P&G Standard Reporting System"},
            {"text/prs.lines.tag", "PRS Lines Tag"},
            {"application/x-font-linux-psf", "PSF Fonts"},
            {"application/vnd.publishare-delta-tree", "PubliShare Objects"},
            {"application/vnd.pmi.widget", "Qualcomm's Plaza Mobile Internet"},
            {"application/vnd.quark.quarkxpress", "QuarkXpress"},
            {"application/vnd.epson.esf", "QUASS Stream Player"},
            {"application/vnd.epson.msf", "QUASS Stream Player"},
            {"application/vnd.epson.ssf", "QUASS Stream Player"},
            {"application/vnd.epson.quickanime", "QuickAnime Player"},
            {"application/vnd.intu.qfx", "Quicken"},
            {"video/quicktime", "Quicktime Video"},
            {"application/x-rar-compressed", "RAR Archive"},
            {"audio/x-pn-realaudio", "Real Audio Sound"},
            {"audio/x-pn-realaudio-plugin", "Real Audio Sound"},
            {"application/rsd+xml", "Really Simple Discovery"},
            {"application/vnd.rn-realmedia", "RealMedia"},
            {"application/vnd.realvnc.bed", "RealVNC"},
            {"application/vnd.recordare.musicxml", "Recordare Applications"},
            {"application/vnd.recordare.musicxml+xml", "Recordare Applications"},
            {"application/relax-ng-compact-syntax", "Relax NG Compact Syntax"},
            {"application/vnd.data-vision.rdz", "RemoteDocs R-Viewer"},
            {"application/rdf+xml", "Resource Description Framework"},
            {"application/vnd.cloanto.rp9", "RetroPlatform Player"},
            {"application/vnd.jisp", "RhymBox"},
            {"application/rtf", "Rich Text Format"},
            {"text/richtext", "Rich Text Format (RTF)"},
            {"application/vnd.route66.link66+xml", "ROUTE 66 Location Based Services"},
            {"application/rss+xml", "RSS - Really Simple Syndication"},
            {"application/shf+xml", "S Hexdump Format"},
            {"application/vnd.sailingtracker.track", "SailingTracker"},
            {"image/svg+xml", "Scalable Vector Graphics (SVG)"},
            {"application/vnd.sus-calendar", "ScheduleUs"},
            {"application/sru+xml", "Search/Retrieve via URL Response Format"},
            {"application/set-payment-initiation", "Secure Electronic Transaction - Payment"},
            {"application/set-registration-initiation", "Secure Electronic Transaction - Registration"},
            {"application/vnd.sema", "Secured eMail"},
            {"application/vnd.semd", "Secured eMail"},
            {"application/vnd.semf", "Secured eMail"},
            {"application/vnd.seemail", "SeeMail"},
            {"application/x-font-snf", "Server Normal Format"},
            {"application/scvp-vp-request", "Server-Based Certificate Validation Protocol - Validation Policies - Request"},
            {"application/scvp-vp-response", "Server-Based Certificate Validation Protocol - Validation Policies - Response"},
            {"application/scvp-cv-request", "Server-Based Certificate Validation Protocol - Validation Request"},
            {"application/scvp-cv-response", "Server-Based Certificate Validation Protocol - Validation Response"},
            {"application/sdp", "Session Description Protocol"},
            {"text/x-setext", "Setext"},
            {"video/x-sgi-movie", "SGI Movie"},
            {"application/vnd.shana.informed.formdata", "Shana Informed Filler"},
            {"application/vnd.shana.informed.formtemplate", "Shana Informed Filler"},
            {"application/vnd.shana.informed.interchange", "Shana Informed Filler"},
            {"application/vnd.shana.informed.package", "Shana Informed Filler"},
            {"application/thraud+xml", "Sharing Transaction Fraud Data"},
            {"application/x-shar", "Shell Archive"},
            {"image/x-rgb", "Silicon Graphics RGB Bitmap"},
            {"application/vnd.epson.salt", "SimpleAnimeLite Player"},
            {"application/vnd.accpac.simply.aso", "Simply Accounting"},
            {"application/vnd.accpac.simply.imp", "Simply Accounting - Data Import"},
            {"application/vnd.simtech-mindmapper", "SimTech MindMapper"},
            {"application/vnd.commonspace", "Sixth Floor Media - CommonSpace"},
            {"application/vnd.yamaha.smaf-audio", "SMAF Audio"},
            {"application/vnd.smaf", "SMAF File"},
            {"application/vnd.yamaha.smaf-phrase", "SMAF Phrase"},
            {"application/vnd.smart.teacher", "SMART Technologies Apps"},
            {"application/vnd.svd", "SourceView Document"},
            {"application/sparql-query", "SPARQL - Query"},
            {"application/sparql-results+xml", "SPARQL - Results"},
            {"application/srgs", "Speech Recognition Grammar Specification"},
            {"application/srgs+xml", "Speech Recognition Grammar Specification - XML"},
            {"application/ssml+xml", "Speech Synthesis Markup Language"},
            {"application/vnd.koan", "SSEYO Koan Play File"},
            {"text/sgml", "Standard Generalized Markup Language (SGML)"},
            {"application/vnd.stardivision.calc", "StarOffice - Calc"},
            {"application/vnd.stardivision.draw", "StarOffice - Draw"},
            {"application/vnd.stardivision.impress", "StarOffice - Impress"},
            {"application/vnd.stardivision.math", "StarOffice - Math"},
            {"application/vnd.stardivision.writer", "StarOffice - Writer"},
            {"application/vnd.stardivision.writer-global", "StarOffice - Writer (Global)"},
            {"application/vnd.stepmania.stepchart", "StepMania"},
            {"application/x-stuffit", "Stuffit Archive"},
            {"application/x-stuffitx", "Stuffit Archive"},
            {"application/vnd.solent.sdkm+xml", "SudokuMagic"},
            {"application/vnd.olpc-sugar", "Sugar Linux Application Bundle"},
            {"audio/basic", "Sun Audio - Au file format"},
            {"application/vnd.wqd", "SundaHus WQ"},
            {"application/vnd.symbian.install", "Symbian Install Package"},
            {"application/smil+xml", "Synchronized Multimedia Integration Language"},
            {"application/vnd.syncml+xml", "SyncML"},
            {"application/vnd.syncml.dm+wbxml", "SyncML - Device Management"},
            {"application/vnd.syncml.dm+xml", "SyncML - Device Management"},
            {"application/x-sv4cpio", "System V Release 4 CPIO Archive"},
            {"application/x-sv4crc", "System V Release 4 CPIO Checksum Data"},
            {"application/sbml+xml", "Systems Biology Markup Language"},
            {"text/tab-separated-values", "Tab Seperated Values"},
            {"image/tiff", "Tagged Image File Format"},
            {"application/vnd.tao.intent-module-archive", "Tao Intent"},
            {"application/x-tar", "Tar File (Tape Archive)"},
            {"application/x-tcl", "Tcl Script"},
            {"application/x-tex", "TeX"},
            {"application/x-tex-tfm", "TeX Font Metric"},
            {"application/tei+xml", "Text Encoding and Interchange"},
            {"text/plain", "Text File"},
            {"application/vnd.spotfire.dxp", "TIBCO Spotfire"},
            {"application/vnd.spotfire.sfs", "TIBCO Spotfire"},
            {"application/timestamped-data", "Time Stamped Data Envelope"},
            {"application/vnd.trid.tpt", "TRI Systems Config"},
            {"application/vnd.triscape.mxs", "Triscape Map Explorer"},
            {"text/troff", "troff"},
            {"application/vnd.trueapp", "True BASIC"},
            {"application/x-font-ttf", "TrueType Font"},
            {"text/turtle", "Turtle (Terse RDF Triple Language)"},
            {"application/vnd.umajin", "UMAJIN"},
            {"application/vnd.uoml+xml", "Unique Object Markup Language"},
            {"application/vnd.unity", "Unity 3d"},
            {"application/vnd.ufdl", "Universal Forms Description Language"},
            {"text/uri-list", "URI Resolution Services"},
            {"application/vnd.uiq.theme", "User Interface Quartz - Theme (Symbian)"},
            {"application/x-ustar", "Ustar (Uniform Standard Tape Archive)"},
            {"text/x-uuencode", "UUEncode"},
            {"text/x-vcalendar", "vCalendar"},
            {"text/x-vcard", "vCard"},
            {"application/x-cdlink", "Video CD"},
            {"application/vnd.vsf", "Viewport+"},
            {"model/vrml", "Virtual Reality Modeling Language"},
            {"application/vnd.vcx", "VirtualCatalog"},
            {"model/vnd.mts", "Virtue MTS"},
            {"model/vnd.vtu", "Virtue VTU"},
            {"application/vnd.visionary", "Visionary"},
            {"video/vnd.vivo", "Vivo"},
            {"application/ccxml+xml,", "Voice Browser Call Control"},
            {"application/voicexml+xml", "VoiceXML"},
            {"application/x-wais-source", "WAIS Source"},
            {"application/vnd.wap.wbxml", "WAP Binary XML (WBXML)"},
            {"image/vnd.wap.wbmp", "WAP Bitamp (WBMP)"},
            {"audio/x-wav", "Waveform Audio File Format (WAV)"},
            {"application/davmount+xml", "Web Distributed Authoring and Versioning"},
            {"application/x-font-woff", "Web Open Font Format"},
            {"application/wspolicy+xml", "Web Services Policy"},
            {"image/webp", "WebP Image"},
            {"application/vnd.webturbo", "WebTurbo"},
            {"application/widget", "Widget Packaging and XML Configuration"},
            {"application/winhlp", "WinHelp"},
            {"text/vnd.wap.wml", "Wireless Markup Language (WML)"},
            {"text/vnd.wap.wmlscript", "Wireless Markup Language Script (WMLScript)"},
            {"application/vnd.wap.wmlscriptc", "WMLScript"},
            {"application/vnd.wordperfect", "Wordperfect"},
            {"application/vnd.wt.stf", "Worldtalk"},
            {"application/wsdl+xml", "WSDL - Web Services Description Language"},
            {"image/x-xbitmap", "X BitMap"},
            {"image/x-xpixmap", "X PixMap"},
            {"image/x-xwindowdump", "X Window Dump"},
            {"application/x-x509-ca-cert", "X.509 Certificate"},
            {"application/x-xfig", "Xfig"},
            {"application/xhtml+xml", "XHTML - The Extensible HyperText Markup Language"},
            {"application/xml", "XML - Extensible Markup Language"},
            {"application/xcap-diff+xml", "XML Configuration Access Protocol - XCAP Diff"},
            {"application/xenc+xml", "XML Encryption Syntax and Processing"},
            {"application/patch-ops-error+xml", "XML Patch Framework"},
            {"application/resource-lists+xml", "XML Resource Lists"},
            {"application/rls-services+xml", "XML Resource Lists"},
            {"application/resource-lists-diff+xml", "XML Resource Lists Diff"},
            {"application/xslt+xml", "XML Transformations"},
            {"application/xop+xml", "XML-Binary Optimized Packaging"},
            {"application/x-xpinstall", "XPInstall - Mozilla"},
            {"application/xspf+xml", "XSPF - XML Shareable Playlist Format"},
            {"application/vnd.mozilla.xul+xml", "XUL - XML User Interface Language"},
            {"chemical/x-xyz", "XYZ File Format"},
            {"text/yaml", "YAML Ain't Markup Language / Yet Another Markup Language"},
            {"application/yang", "YANG Data Modeling Language"},
            {"application/yin+xml", "YIN (YANG - XML)"},
            {"application/vnd.zul", "Z.U.L. Geometry"},
            {"application/zip", "Zip Archive"},
            {"application/x-zip-compressed", "Zip Archive"},
            {"application/vnd.handheld-entertainment+xml", "ZVUE Media Manager"},
            {"application/vnd.zzazz.deck+xml", "Zzazz Deck"},
            {"application/envoy", "Corel Envoy"},
            {"application/fractals", "fractal image file"},
            {"application/futuresplash", "Windows print spool file"},
            {"application/hta", "HTML application"},
            {"application/internet-property-stream", "Atari ST Program"},
            {"application/olescript", "ActiveX script"},
            {"application/vnd.ms-outlook", "Outlook mail message"},
            {"application/vnd.ms-pkicertstore", "serialized certificate store file"},
            {"application/vnd.ms-pkiseccat", "Windows catalog file"},
            {"application/vnd.ms-pkistl", "stereolithography file"},
            {"application/x-compress", "Unix compressed file"},
            {"application/x-compressed", "gzipped tar file"},
            {"application/x-gzip", "Gnu zipped archive"},
            {"application/x-internet-signup", "IIS internet service provider settings"},
            {"application/x-iphone", "ARC+ architectural file"},
            {"application/x-javascript", "JavaScript file"},
            {"application/x-perfmon", "performance monitor counter file"},
            {"application/x-pkcs7-mime", "PKCS #7 certificate file"},
            {"application/x-pkcs7-signature", "digitally signed email message"},
            {"application/x-troff", "TomeRaider 2 ebook file"},
            {"application/x-troff-man", "Unix manual"},
            {"application/x-troff-me", "readme text file"},
            {"application/x-troff-ms", "3ds Max script file"},
            {"application/ynd.ms-pkipko", "public key security object"},
            {"audio/mid", "media processing server studio"},
            {"image/cis-cod", "compiled source code"},
            {"image/pipeg", "JPEG file interchange format"},
            {"text/h323", "H.323 internet telephony file"},
            {"text/scriptlet", "Scitext continuous tone file"},
            {"text/webviewhtml", "hypertext template file"},
            {"text/x-component","HTML component file"},
            {"","MIME Types: Virtual World Files"},
            {"x-world/x-vrml", "Reality Lab 3D image file"}
            };

                // ToList takes a snapshot of the forward pairs, because adding to a Dictionary
                // while enumerating it throws InvalidOperationException. The reverse entries added
                // inside this loop are not themselves visited, so no reverse-of-reverse pairs are
                // created.
                foreach (var mapping in mappings.ToList())
                {
                    // A value that is already a key, ignoring case, is skipped, so a forward
                    // mapping is never overwritten. For example, "pdf"→"pdf" and "zip"→"zip" add
                    // nothing. When several keys share a value, such as "wpd8" and "wpd10" both
                    // giving "wpd", whichever pair the loop reaches first adds "wpd" as a key, and
                    // the other pair is then skipped.
                    if (!mappings.ContainsKey(mapping.Value))
                    {
                        // Adds the reverse pair. "msw12"→"docx" adds "docx"→"msw12", and
                        // "application/msword"→"Microsoft Word" adds "Microsoft
                        // Word"→"application/msword".
                        mappings.Add(mapping.Value, mapping.Key);
                    }
                }

                // This dictionary becomes the Lazy value. No code here adds to it or removes from
                // it afterwards, so every lookup sees this final content.
                return mappings;
            }
        }

        /// <summary>
        /// REST entry for the document. Its Content supplies every property that DownloadItem
        /// reads, its Definition link and its content feed. Its Title decides how extensions are
        /// handled for primary content.
        /// </summary>
        private readonly Emc.Documentum.Rest.DataModel.Entry<Document> _document;
        /// <summary>
        /// Security flag given at construction. The same value is passed to UpdatePropertiesAndAcl
        /// in the constructor.
        /// </summary>
        private readonly bool _exportSecurity;
        private const int WebClientDownloadBufferLength = 16384;

        /// <summary>
        /// The base constructor receives the "object_name" property as the name and the entry Id as
        /// the identifier. It also gets a property set found or created for Content.Type, with
        /// false as the second argument. The path and comment are empty strings, and the version
        /// comes from the repeating "r_version_label" value.
        /// </summary>
        public DocumentumAdapter(Emc.Documentum.Rest.DataModel.Entry<Document> document, Folder parent, bool exportSecurity) :
            base(parent, document.Content.GetPropertyString("object_name"),
                document.Id, DocumentumCloudPropertySets.GetOrCreatePropertySet(document.Content.Type, false),
                path: "",
                version: document.Content.GetRepeatingString("r_version_label"), comment: "")
        {
            // Both fields are assigned before the call below, which receives this adapter. The
            // adapter is therefore fully set up when it is handed over.
            _document = document;
            _exportSecurity = exportSecurity;
            // Final constructor step. Base-class state built from the entry is already in place
            // when the adapter and the exportSecurity flag are given to UpdatePropertiesAndAcl on
            // the entry's content.
            _document.Content.UpdatePropertiesAndAcl(this, exportSecurity);
        }

        /// <summary>
        /// Writes the document's content into destinationPath under a name derived from filename.
        /// It returns true when all downloads finish, and also when the entry itself is a rendition
        /// and is skipped. It returns false with an empty errorMessage for a size below one byte.
        /// It returns false with the exception message when a download step throws. Parse errors in
        /// the size fallback, and int.Parse on a rendition entry, propagate to the caller instead.
        /// </summary>
        public bool DownloadItem(string destinationPath, string filename, out string errorMessage, CustomOptions customOptions,
            IExecutionReport executionReport, Folder parent)
        {
            // One WebClient serves every download in this call, and the using declaration disposes
            // it on every return path. Because the client is shared, Proxy and Credentials
            // assigned for one download stay set for the next one in the same call.
            using var client = new WebClient();
            // Set before any path returns, as every out parameter must be. It stays empty on the
            // rendition-skip and zero-size returns and changes only when a download step throws.
            errorMessage = string.Empty;
            // Default feed options, used by both GetContents calls in the non-virtual branches.
            var feedOptions = new FeedGetOptions();
            try
            {
                // A non-empty "rendition" property on the entry itself marks it as a rendition.
                // The method then returns true without writing a file or setting PhysicalPath. If
                // reading the property throws, the empty catch below swallows the exception and
                // the entry is handled as an ordinary document.
                bool isRendition = !string.IsNullOrEmpty(_document.Content.GetPropertyString("rendition"));
                if (isRendition)
                {
                    return true;
                }

            }
            catch (Exception)
            {

            }
            long fileSize;

            try
            {
                // "r_content_size" is tried first. Any exception, such as a missing or non-numeric
                // value, falls back to "content_size". If the fallback also throws, that exception
                // leaves DownloadItem, because nothing catches it.
                fileSize = long.Parse(_document.Content.GetPropertyString("r_content_size"));
            }
            catch (Exception)
            {
                fileSize = long.Parse(_document.Content.GetPropertyString("content_size"));
            }
            // A size of zero or below stops the export of this item. For example, "0" logs an
            // error, adds an error entry to the execution report, and returns false. errorMessage
            // stays empty, so the log and report are the only record of why.
            if (fileSize < 1)
            {
                Log.WriteLine(LogLevel.Error, this, "DownloadItem(): File size is zero byte so failed downloading item '{0}'", filename);
                executionReport.AddEntry(ExecutionReportEntryType.Error,
                    $"File size is zero byte so failed to download : '{filename}'");
                return false;
            }
            // The virtual-document path needs both conditions. A virtual document exported with
            // ExportVirtualDocuments turned off falls through to the ordinary content branches
            // below.
            if (_document.Content.IsVirtualDoc() && customOptions.ExportVirtualDocuments)
            {
                string downloadFilePath;
                string objectName = _document.Content.GetPropertyString("object_name");

                // Cuts the name at its first dot, so "plan.v2.docx" becomes "plan". Requiring
                // index > 0 keeps a name with no dot, or one that starts with a dot such as
                // ".cfg", unchanged.
                int index = objectName.IndexOf(".");
                if (index > 0)
                    objectName = objectName.Substring(0, index);

                // The object id is used twice: to build the content URL, and to find and replace
                // the id inside filename.
                string objectId = _document.Content.GetPropertyString("r_object_id");
                string baseDocumentUrl = _document.Content.Definition;
                // Cuts the Definition link at the first "types". For example,
                // ".../repositories/r1/types/dm_document" becomes ".../repositories/r1/". When
                // "types" is absent (-1) or at position 0, the whole Definition is kept and
                // extended as is.
                var indexOf = baseDocumentUrl.IndexOf("types");
                if (indexOf > 0)
                {
                    baseDocumentUrl = baseDocumentUrl.Substring(0, indexOf);
                }

                // For id "0900a" this gives ".../repositories/r1/objects/0900a/contents/content".
                // That is the resource GetVirtualDocumentUrl reads as JSON to find the real
                // download link.
                string docUrl = baseDocumentUrl + "objects/" + objectId + "/contents/content";
                // String.Replace swaps every occurrence of the id for the trimmed object name.
                // With id "0900a" and object name "plan.v2", filename "0900a.docx" becomes
                // "plan.docx".
                if (filename.Contains(objectId))
                {
                    filename = filename.Replace(objectId, objectName);
                }
                try
                {
                    // Resolves the enclosure link first. When none is found it returns null, and
                    // DownloadFile then throws ArgumentNullException, which the catch below turns
                    // into false with that message.
                    string downloadUrl = GetVirtualDocumentUrl(docUrl, customOptions);
                    // Takes the first property whose key is "a_content_type" and uses its ToString
                    // text as the lookup key. For example, "msw12" gives "docx", and an unmapped
                    // type gives null.
                    var format = MimeTypeMap.GetDocumentType(_document.Content.Properties.Where(kvp => kvp.Key == "a_content_type").Select(kvp => kvp.Value).FirstOrDefault().ToString());
                    // A name that already has an extension is kept as given. Otherwise the
                    // extension mapped from "a_content_type" is appended, when it maps to one.
                    if (Path.HasExtension(filename))
                    {
                        // CombineWithinFolder throws IOException for a name that resolves outside
                        // destinationPath. The catch below reports that the same way as a failed
                        // download.
                        downloadFilePath = CombineWithinFolder(destinationPath, filename);
                        // PhysicalPath is assigned before the download starts, so after a failed
                        // download it still holds the path that was attempted.
                        PhysicalPath = downloadFilePath;
                        // Uses the system default proxy and the user name and password from the
                        // export options for this request.
                        client.Proxy = WebRequest.DefaultWebProxy;
                        client.Credentials = new NetworkCredential(customOptions.Username, customOptions.Password);
                        // Blocks until the whole body is written to downloadFilePath. A file
                        // already at that path is replaced.
                        client.DownloadFile(downloadUrl, downloadFilePath);
                    }
                    else
                    {
                        // With filename "plan" and format "docx" the target is "plan.docx". With
                        // format null the name stays "plan", without an extension.
                        var fileName = format == null ? filename : filename + "." + format;
                        downloadFilePath = CombineWithinFolder(destinationPath, fileName);
                        PhysicalPath = downloadFilePath;
                        client.Proxy = WebRequest.DefaultWebProxy;
                        client.Credentials = new NetworkCredential(customOptions.Username, customOptions.Password);
                        client.DownloadFile(downloadUrl, downloadFilePath);
                    }
                }
                catch (Exception e)
                {
                    // Any failure in this branch ends the call with false and the exception text.
                    // That includes the JSON request, parsing, the path check and the download.
                    // Nothing is logged here.
                    errorMessage = e.Message;
                    return false;
                }
            }
            else
            {
                // Exports every content entry, including renditions, only when the document has
                // renditions and the options ask for them. Otherwise the primary-only branch below
                // runs.
                if (_document.Content.HasRendition() && customOptions.ExportRenditions)
                {
                    // Content feed of the document. Each entry is one stored content, either the
                    // primary file or a rendition, and each is downloaded through its own
                    // enclosure link.
                    var contents = _document.Content.GetContents<Document>(feedOptions);
                    foreach (var element in contents.Entries)
                    {
                        string path;
                        // A "rendition" value above zero marks a rendition entry, and zero marks
                        // primary content. int.Parse runs outside any try, so a missing or
                        // non-numeric value throws out of DownloadItem rather than setting
                        // errorMessage. The primary-only branch uses TryParse instead.
                        if (int.Parse(element.Content.GetPropertyString("rendition")) > 0)
                        {
                            // The entry's enclosure link is the URL of that content's bytes.
                            string downloadUrl = LinkRelations.FindLinkAsString(element.Links, LinkRelations.ENCLOSURE.Rel);
                            try
                            {
                                var r_object_name = _document.Content.GetPropertyString("object_name");
                                // The rendition's "full_format" becomes the file extension, for
                                // example "pdf".
                                var format = element.Content.GetPropertyString("full_format");
                                // The document's object_name, not filename, decides the naming.
                                // With object_name "report.docx",
                                // Path.ChangeExtension("report.docx", "pdf") gives "report.pdf",
                                // adding the dot itself. Each rendition format therefore gets its
                                // own file next to the primary one.
                                if (Path.HasExtension(r_object_name))
                                {
                                    var fileName = Path.ChangeExtension(filename, format);
                                    path = CombineWithinFolder(destinationPath, fileName);
                                    PhysicalPath = path;
                                    client.Credentials = new NetworkCredential(customOptions.Username,
                                        customOptions.Password);
                                    // This progress entry is written only when the object name has
                                    // an extension; the other naming case downloads without a
                                    // report entry.
                                    executionReport.AddEntry(ExecutionReportEntryType.Message, $"Extracting rendition items of'{filename}'");
                                    client.DownloadFile(downloadUrl, path);
                                }
                                else
                                {
                                    // With object_name "report" and format "pdf" the name becomes
                                    // "report.pdf". An extension already in filename is kept, so
                                    // "report.txt" would become "report.txt.pdf".
                                    var fileName = filename + "." + format;
                                    path = CombineWithinFolder(destinationPath, fileName);
                                    PhysicalPath = path;
                                    client.Credentials = new NetworkCredential(customOptions.Username,
                                        customOptions.Password);
                                    client.DownloadFile(downloadUrl, path);
                                }

                            }
                            catch (Exception ex)
                            {
                                // The first failing rendition ends the loop and the call. Files
                                // written for earlier entries stay on disk, and PhysicalPath holds
                                // the path of the failed attempt.
                                errorMessage = ex.Message;
                                return false;
                            }
                        }
                        else
                        {
                            string downloadUrl = LinkRelations.FindLinkAsString(element.Links, LinkRelations.ENCLOSURE.Rel);
                            try
                            {
                                // For primary content it is the document Title, not object_name,
                                // that decides whether filename already carries an extension.
                                var objectName = _document.Title;
                                // The extension comes from the document's own "a_content_type",
                                // not from the feed entry, so every primary entry gets the same
                                // appended extension.
                                var format = MimeTypeMap.GetDocumentType(_document.Content.Properties.Where(kvp => kvp.Key == "a_content_type").Select(kvp => kvp.Value).FirstOrDefault().ToString());

                                if (Path.HasExtension(objectName))
                                {
                                    // Title "report.docx" has an extension, so filename is used
                                    // exactly as given.
                                    path = CombineWithinFolder(destinationPath, filename);
                                    PhysicalPath = path;
                                    client.Credentials = new NetworkCredential(customOptions.Username,
                                        customOptions.Password);
                                    client.DownloadFile(downloadUrl, path);
                                }

                                else
                                {
                                    // With Title "report" and content type "msw12", filename
                                    // "report" becomes "report.docx". An unmapped type leaves
                                    // "report" without an extension.
                                    var fileName = format == null ? filename : filename + "." + format;

                                    path = CombineWithinFolder(destinationPath, fileName);
                                    PhysicalPath = path;
                                    client.Proxy = WebRequest.DefaultWebProxy;
                                    client.Credentials = new NetworkCredential(customOptions.Username, customOptions.Password);
                                    client.DownloadFile(downloadUrl, path);
                                }
                            }
                            catch (Exception e)
                            {
                                // Same failure handling as for renditions: the message is
                                // returned, the call stops, and earlier files remain.
                                errorMessage = e.Message;
                                return false;
                            }
                        }
                    }
                }
                else
                {
                    // Without rendition export, only the primary content is written; rendition
                    // entries would otherwise take the same name and overwrite it.
                    var contents = _document.Content.GetContents<Document>(feedOptions);
                    foreach (var element in contents.Entries)
                    {
                        // TryParse treats a missing or non-numeric value as primary content, so
                        // that entry is downloaded. "1" is skipped and "0" is downloaded.
                        if (long.TryParse(element.Content.GetPropertyString("rendition"), out var rendition) && rendition > 0)
                            continue;
                        // Enclosure link of the primary entry, used as the download URL below.
                        string downloadUrl = LinkRelations.FindLinkAsString(element.Links, LinkRelations.ENCLOSURE.Rel);
                        try
                        {
                            // The Title checked here decides whether the mapped extension is
                            // appended, as in the rendition branch.
                            var objectName = _document.Title;
                            var format = MimeTypeMap.GetDocumentType(_document.Content.Properties.Where(kvp => kvp.Key == "a_content_type").Select(kvp => kvp.Value).FirstOrDefault().ToString());

                            if (Path.HasExtension(objectName))
                            {
                                // Title already has an extension, so filename is used as given and
                                // its path is checked against destinationPath.
                                var path = CombineWithinFolder(destinationPath, filename);
                                PhysicalPath = path;
                                client.Proxy = WebRequest.DefaultWebProxy;
                                client.Credentials = new NetworkCredential(customOptions.Username, customOptions.Password);
                                client.DownloadFile(downloadUrl, path);
                            }

                            else
                            {
                                // For example, "report" plus "docx" gives "report.docx". A null
                                // format leaves the name unchanged.
                                var fileName = format == null ? filename : filename + "." + format;

                                var path = CombineWithinFolder(destinationPath, fileName);
                                PhysicalPath = path;
                                client.Proxy = WebRequest.DefaultWebProxy;
                                client.Credentials = new NetworkCredential(customOptions.Username, customOptions.Password);
                                client.DownloadFile(downloadUrl, path);
                            }
                        }
                        catch (Exception e)
                        {
                            // The first failure returns false with its message. Any file written
                            // earlier in the loop is left in place.
                            errorMessage = e.Message;
                            return false;
                        }
                    }
                }
            }
            // Reached after every download in the chosen branch has finished. If the content feed
            // has no entries, or no primary entry, nothing is written, PhysicalPath is not set,
            // and the call still returns true.
            return true;
        }

        /// <summary>
        /// Joins folder and name, then checks that the resolved path stays inside the resolved
        /// folder. For example, folder "out" with name "a.txt" returns "out/a.txt" (with the
        /// platform separator). Name "../a.txt" resolves to out's parent and throws IOException.
        /// </summary>
        private static string CombineWithinFolder(string folder, string name)
        {
            // Path.Combine returns name alone when name is rooted, so a rooted name is checked
            // against the folder like any other.
            var combined = Path.Combine(folder, name);
            // An empty or null folder stands for the current directory, so the check still has a
            // base to compare against.
            var basePath = Path.GetFullPath(string.IsNullOrEmpty(folder) ? "." : folder);
            // The trailing separator stops a sibling folder from passing the prefix test. Without
            // it, base "C:\out" would accept "C:\outside\a.txt".
            if (!basePath.EndsWith(Path.DirectorySeparatorChar.ToString()))
                basePath += Path.DirectorySeparatorChar;
            // GetFullPath resolves "." and ".." segments, so the comparison sees where the file
            // would really be written.
            var fullPath = Path.GetFullPath(combined);
            // The comparison ignores case. A path outside the base throws IOException with the
            // offending name, and DownloadItem's catch turns that into false.
            if (!fullPath.StartsWith(basePath, StringComparison.OrdinalIgnoreCase))
                throw new IOException($"File name '{name}' resolves outside of the destination folder.");
            // Returns the combined path, not the full path, so a relative destinationPath stays
            // relative in PhysicalPath.
            return combined;
        }

        /// <summary>
        /// Reads the JSON at url with the option credentials and returns the href of the first link
        /// whose rel contains "enclosure". It returns null when none matches. Network and JSON
        /// errors propagate to the caller.
        /// </summary>
        public string GetVirtualDocumentUrl(string url, CustomOptions customOptions)
        {
            // A separate WebClient from DownloadItem's, disposed as soon as the lookup ends,
            // whether by returning early or by falling through.
            using (var client = new WebClient())
            {
                client.Credentials = new NetworkCredential(customOptions.Username, customOptions.Password);

                // A synchronous GET that returns the response body as text. An HTTP error status
                // throws WebException.
                var response = client.DownloadString(url);

                // Deserializes the body into the Root model so that its links can be scanned.
                VirtualDocumentToFolderAdaper.Root documentObj = JsonConvert.DeserializeObject<VirtualDocumentToFolderAdaper.Root>(response);
                foreach (var link in documentObj.links)
                {
                    // A substring test, so a rel given as a longer value that contains "enclosure"
                    // matches as well as the plain word. Links are checked in document order, and
                    // the first match wins.
                    if (link.rel.Contains("enclosure"))
                    {
                        return link.href;
                    }
                }
            }
            // No link matched. The null is passed back to DownloadItem, where DownloadFile rejects
            // it.
            return null;               
         
        }

    }
}
