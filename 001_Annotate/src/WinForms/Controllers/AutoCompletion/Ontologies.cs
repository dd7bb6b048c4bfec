namespace Annotate.WinForms.Controllers.AutoCompletion {
  
  
    /// <summary>
    ///   En klass för sökning av strängade lokaliseringsbaserade i resurser osv.
    /// </summary>
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Resources.Tools.StronglyTypedResourceBuilder", "2.0.0.0")]
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
    internal class Ontologies {
        
        /// <summary>
        /// Created on first read. There is no lock, so two threads may each build a ResourceManager
        /// and the last one is kept.
        /// </summary>
        private static global::System.Resources.ResourceManager resourceMan;
        
        /// <summary>
        /// While this is null, lookups use the current thread's CurrentUICulture.
        /// </summary>
        private static global::System.Globalization.CultureInfo resourceCulture;
        
        [global::System.Diagnostics.CodeAnalysis.SuppressMessageAttribute("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode")]
        internal Ontologies() {
        }
        
        /// <summary>
        ///   Returnerar resurshanteraren med den cachade instans som används av den här klassen.
        /// </summary>
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        internal static global::System.Resources.ResourceManager ResourceManager {
            // Resources are looked up in this assembly under the Ontologies base name.
            get {
                if (object.ReferenceEquals(resourceMan, null)) {
                    global::System.Resources.ResourceManager temp = new global::System.Resources.ResourceManager("Annotate.WinForms.Controllers.AutoCompletion.Ontologies", typeof(Ontologies).Assembly);
                    resourceMan = temp;
                }
                return resourceMan;
            }
        }
        
        /// <summary>
        ///   Åsidosätter den aktuella trådens CurrentUICulture-egenskap för alla
        ///   resurssökningar som använder den här strängade resursklassen.
        /// </summary>
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        internal static global::System.Globalization.CultureInfo Culture {
            // Setting this changes the language of every list below for all threads, not just the
            // caller's.
            get {
                return resourceCulture;
            }
            set {
                resourceCulture = value;
            }
        }
        
        /// <summary>
        ///   Letar upp en lokaliserad sträng som liknar Alice Blue
        ///Antique White
        ///Aqua
        ///Aquamarine
        ///Azure
        ///Beige
        ///Bisque
        ///Black
        ///Blanched Almond
        ///Blue
        ///Blue Violet
        ///Brown
        ///Burlywood
        ///Cadet Blue
        ///Chartreuse
        ///Chocolate
        ///Coral
        ///Cornflower Blue
        ///Cornsilk
        ///Crimson
        ///Cyan
        ///Dark Blue
        ///Dark Cyan
        ///Dark Goldenrod
        ///Dark Gray
        ///Dark Green
        ///Dark Khaki
        ///Dark Magenta
        ///Dark Olive Green
        ///Dark Orange
        ///Dark Orchid
        ///Dark Red
        ///Dark Sal [rest of string was truncated]&quot;;.
        /// </summary>
        internal static string ColorNames_All {
            // Like the other lists, this is one string holding one entry per line.
            get {
                return ResourceManager.GetString("ColorNames_All", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Letar upp en lokaliserad sträng som liknar Black
        ///Blue
        ///Brown
        ///Gold
        ///Gray
        ///Green
        ///Light Blue
        ///Magenta
        ///Maroon
        ///Orange
        ///Pink
        ///Red
        ///Silver
        ///Violet
        ///White
        ///Yellow.
        /// </summary>
        internal static string ColorNames_Basic {
            // GetString returns null when the name is missing, and Keywords would then fail when
            // it splits the text.
            get {
                return ResourceManager.GetString("ColorNames_Basic", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Letar upp en lokaliserad sträng som liknar Black
        ///Blue
        ///Brown
        ///Gold
        ///Gray
        ///Green
        ///Light Blue
        ///Magenta
        ///Maroon
        ///Orange
        ///Pink
        ///Red
        ///Silver
        ///White
        ///Violet
        ///Yellow.
        /// </summary>
        internal static string ColorNames_Simpler {
            // Same words as ColorNames_Basic, but with White placed before Violet.
            get {
                return ResourceManager.GetString("ColorNames_Simpler", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Letar upp en lokaliserad sträng som liknar Animal
        ///Beach
        ///Bird
        ///Chicago
        ///City
        ///Day
        ///Dusk
        ///Evening
        ///Field
        ///Forest
        ///Gothenburg
        ///Island
        ///Lake
        ///Landscape
        ///Mountain
        ///New York
        ///Night
        ///Morning
        ///Noon
        ///Paris
        ///Park
        ///Sky
        ///Stockholm
        ///Summer
        ///Sunrise
        ///Sunset
        ///Wildlife
        ///Winter.
        /// </summary>
        internal static string Keywords_Outdoor {
            // Outdoor words, including place names. They are suggested for every picture, whatever
            // its subject.
            get {
                return ResourceManager.GetString("Keywords_Outdoor", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Letar upp en lokaliserad sträng som liknar Boss
        ///Bride
        ///Eyes
        ///Face
        ///Family
        ///Friends
        ///Groom
        ///Guy
        ///Lady
        ///Look
        ///Man
        ///Men
        ///People
        ///Portrait
        ///Smile
        ///Woman
        ///Women.
        /// </summary>
        internal static string Keywords_Portraits {
            // Bride, Groom and Guy appear here and also in the wedding list, so they can be
            // suggested twice.
            get {
                return ResourceManager.GetString("Keywords_Portraits", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Letar upp en lokaliserad sträng som liknar Bouquet
        ///Bride
        ///Cake
        ///Church
        ///Couple
        ///Dress
        ///Groom
        ///Guests
        ///Guy
        ///Hearts
        ///Rings
        ///Marriage
        ///Mariés
        ///Newly married
        ///Reception.
        /// </summary>
        internal static string Keywords_Weddings {
            // One entry is not plain ASCII, so the resource text has to keep its encoding when
            // edited.
            get {
                return ResourceManager.GetString("Keywords_Weddings", resourceCulture);
            }
        }
    }
}
