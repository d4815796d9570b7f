/*
 * Runs the turn loop of a map-painting game. Each press of Space, or a call to Draw, picks a
 * weighted random card from allCards and turns it into work for the shared mouseBrush: either it
 * starts one of the brush's coroutines with a power budget, or it opens the nation or faith name
 * panel. The panel buttons finish the card through NewNation or NewFaith, which append entries to
 * the parallel lists on TilemapManager and then hand control back to the brush. ReDraw resumes the
 * current card without drawing a new one. The flags nextTurn, isUniting and brush.nationSelected
 * gate Draw, so a card has to be finished before the next draw is accepted.
 */
using System.Collections.Generic;
using UnityEngine;
using TMPro;
using System;
using System.Linq;
using UnityEngine.SceneManagement;
using UnityEngine.Tilemaps;

/// <summary>
/// A Unity component whose Update polls the Space key every frame, so keyboard drawing only works
/// while this component is enabled.
/// </summary>
public class drawCard : MonoBehaviour
{
    /// <summary>
    /// Shared with the brush: this class reads and writes the brush's selection fields and
    /// colorPower, and stores each coroutine it starts in brush.currCoroutine so Draw can stop it
    /// at the next turn.
    /// </summary>
    public mouseBrush brush;
    public int prevCard;
    public TMP_Text cardText;
    /// <summary>
    /// Draw does nothing unless this is true. Most cards clear it when drawn, and NewFaith or an
    /// already built castle set it back to true.
    /// </summary>
    public bool nextTurn;
    /// <summary>
    /// Name typed for a new nation; NewNation reads its text into kingdomNames and originNames, and
    /// each card that opens the panel empties it first.
    /// </summary>
    public TMP_InputField inputName;
    /// <summary>
    /// Name typed for a new faith; NewFaith appends its text to faithNames, and Draw empties it at
    /// the start of every turn.
    /// </summary>
    public TMP_InputField faithName;
    public GameObject NewNationInput;
    public GameObject NewFaithInput;
    /// <summary>
    /// Colour source read once, through currColor, when a nation is confirmed.
    /// </summary>
    public colorPicker colPic;
    /// <summary>
    /// Colour source read once, through currColor, when a faith is confirmed.
    /// </summary>
    public colorPicker faithCol;
    public TilemapManager tileMan;
    /// <summary>
    /// Chooses NewNation's branch: false paints a fresh nation with colorBrush, and true carves a
    /// nation out of brush.splitNation with SplitNation.
    /// </summary>
    public bool isSplitting;
    /// <summary>
    /// While true, Draw is blocked and Update stops showing the Draw prompt. Union and Adopt
    /// Religion set it when enough kingdoms or faiths exist.
    /// </summary>
    public bool isUniting;
    /// <summary>
    /// Scratch value holding the last tile count read from TilemapManager for a power calculation.
    /// </summary>
    public int tileCount;
    /// <summary>
    /// Raised once per accepted Draw and written to turnText every frame.
    /// </summary>
    public int turnCount;
    public TMP_Text turnText;
    /// <summary>
    /// Name of the card in play; Update and ReDraw branch on it. Its starting value lets ReDraw act
    /// as a New Nation card before the first draw.
    /// </summary>
    public string cardName = "New Nation";
    /// <summary>
    /// Whether the current card's panel has been confirmed. NewNation and NewFaith set it, and the
    /// draws that open a panel clear it. Update hides the nation panel whenever it is true.
    /// </summary>
    public bool isCreated;
    /// <summary>
    /// Cleared at each Draw. When it is true, ReDraw of Build Castle resumes inspection instead of
    /// calling foundCity again.
    /// </summary>
    public bool isBuilt;
    /// <summary>
    /// Cleared at each Draw; ReDraw of Union or Adopt Religion reads it to choose which buttons to
    /// show.
    /// </summary>
    public bool hasUnited;
    int turnNum = 100;
    /// <summary>
    /// Weighted deck read by pickCard. Card names are matched by exact string in Draw and ReDraw,
    /// so a card with any other name still stops the brush coroutine, refreshes fortresses and
    /// counts a turn, but starts nothing.
    /// </summary>
    public List<Card> allCards = new List<Card>();

    /// <summary>
    /// Pool of leader names for the current scene, filled in Start. NewNation and the New Leader
    /// card pick from it uniformly by index, so a name listed twice is twice as likely.
    /// </summary>
    public List<string> leaderName;  
    /// <summary>
    /// Active scene name captured in Start; it selects which leader pool is built.
    /// </summary>
    public string map;
    public List<string> leaderTrait;
    public List<string> terrainTrait;

    /// <summary>
    /// Replaces both trait lists and, for the seven scene names below, the leader list, discarding
    /// any values set in the Inspector. For any other scene name, leaderName keeps whatever it held
    /// before.
    /// </summary>
    void Start()
    {
        leaderTrait = new List<string>
        {
            "Conqueror",
            "Expansionist",
            "Isolationist",
            "Peaceful",
            "Zealous",
            "Tolerant",
            "Uniter",
            "Divisive",
        };
        // Flatlander appears twice, so with Random.Range over four indices it is drawn half the
        // time and each other trait a quarter of the time.
        terrainTrait = new List<string>()
        {
            "Mountaineer",
            "Hill Dweller",
            "Flatlander",
            "Flatlander"
        };

        // The scene name is compared with == below, which is exact and case-sensitive, so a scene
        // must carry one of these names verbatim to get its pool.
        map = SceneManager.GetActiveScene().name;
        
        // Each branch builds a new list. At most one can match because the names differ, so the
        // later ifs need no else.
        if (map == "British Isles")
        {
            leaderName = new List<string>
            {
                "John", "Charles", "Louis", "Boudicca", "Elizabeth", "Duncan", "Robert", 
                "Henry", "Edward", "George", "William", "Richard", "James",
                "Harold", "Mary", "Anne", "Victoria", "Matilda",
                "Alexander", "David", "Malcolm", "Kenneth", "Constantine", "Margaret",
                "Brian", "Niall", "Conor", "Rory", "Hugh", "Rhiannon", "Deirdre", "Morgan", "Maeve", "Isolde",
                "Owain", "Llywelyn", "Griffith", "Howell", "Elinor", "Branwen", "Eva",
                "Philip", "Francis", "Jean", "Clovis", "Catherine",
                "Marie", "Isabelle", "Isabella", "Joan", "Eleanor", "Adelaide", "Louise",
                "Frederick", "Jan", "Albert", "Theodore", "Juliana", "Emma", "Anna"
            };
        }

        if (map == "Middle East")
        {
            leaderName = new List<string>
            {
                "Narmer", "Djoser", "Sneferu", "Khufu", "Hatshepsut", "Thutmose", "Akhenaten", "Tutankhamun", "Ramesses", "Cleopatra",
                "Ahmad", "Muizz", "Salah", "Kamil", "Baybars", "Qalawun", "Barquq", "Tulun", "Shajar", "Hakim",
                "Piye", "Taharqa", "Shabaka", "Kashta", "Tanutamani", "Kandake", "Aspelta", "Nasta", "Amanishakheto", "Ergomor",
                "David", "Sulayman", "Badr", "Abdallah", "Zayn", "Ali", "Hassan", "Muhammad", "Sa'ad", "Ibrahim",
                "Menelik", "Ezana", "Makeda", "Kaleb", "Saba", "Azeb", "Gideon", "Zara", "Haile", "Tewodros",
                "Solomon", "Fasil", "Biren", "Welde", "Kebede", "Tesfaye", "Aba",
                "Arraweelo", "Ismail", "Ahmed", "Omar", "Musa", "Abdirahman", "Mohammed", "Farah", "Said", "Bashir",
                "Jama", "Nur", "Abdallah", "Qatab", "Amr", "Ma'ad", "Harith", "Shammar", "Hussein", "Khalid",
                "Samar", "Zayd", "Harun", "Umar", "Yusuf", "Suleiman", "Rashid",
                "Midas", "Croesus", "Alyattes", "Gordias", "Heracles", "Lydus", "Mithridates", "Artaxerxes", "Ariarathes", // Lydian
                "Sardanapalus", "Selim", "Osman", "Mehmed", "Bayezid", "Ahmet", "Murad", "Mustafa", "Korkut", // Ottoman
                "Alexander", "Pericles", "Leonidas", "Philip", "Ptolemy", "Darius", "Cyrus", "Themistocles", "Aristotle", "Agesilaus", // ancient Greek
                "Constantine", "Justinian", "Alexios", "Leo", "Michael", "Niketas", "Theodore", "Theodora", // Byzantine
                "Xerxes", "Cambyses", "Bardia", "Atossa", "Rostam", "Sassan", "Shapur", "Khosrow", "Nader", "Abbas", // Persian
                "Sargon", "Hammurabi", "Nebuchadnezzar", "Ashurbanipal", "Belshazzar", // Mesopotamian
                "Pharnavaz", "Ashot", "Bakar", "Gorib", "George", "Dimitri", "Leon", "Tamar", "Timur", "Nasir" // Georgian
            };
        }

        if (map == "Asia")
        {
            leaderName = new List<string>
            {
                "Jimmu", "Keiko", "Suinin", "Yūryaku", "Seimu", "Kōrei", "Chūai", "Ojin", "Kōtoku", "Tenji",
                "Yoritomo", "Kiyomori", "Minamoto", "Munenori", "Nobunaga", "Hideyoshi", "Ieyasu", "Takamatsu", "Takeda", "Uesugi",
                "Gwanggaeto", "Taejo", "Mu", "Onjo", "Sejong", "Jinshi", "Beopheung", "Gyeongmun", "Hae", "Bojang", "Yeongjo",
                "Jeongjio", "Gojon", "Myeongjong", "Injo", "Sunjong", "Wang", "Sejo",
                "Yao", "Shun", "Zhuanxu", "Huangdi", "Yu", "Tang", "Wu", "Ji", "Fuxi", "Shao", "Liu", "Taizong", "Xuanzong", "Zhao",
                "Qianlong", "Xian", "Yongle", "Shunzhi", "Hongwu",
                "Bodonchar", "Kublai", "Jebe", "Subutai", "Toghrul", "Jin", "Sikhikh", "Batu", "Khutulun", "Yesügei", "Temüjin",
                "Ogedai", "Tolui", "Börte", "Möngke", "Shiremun",
                "Songtsen", "Trisong", "Meng", "Lha", "Nyatri", "Btsan", "Jigme", "Lungtok", "Srong", "Wangchuk", "Ralpachen",
                "Yeshe", "Langdarma", "Tengyud", "Chos", "Tenzin", "Shen", "Kesar", "Palgyi",
                "Anawrahta", "Pyinbya", "Kyansittha",  "Thihathu", "Uzana", "Chandrapuri", "Sithu", "Ratanapala", // Burmese
                "Suvannabhumi", "Bayinnaung", "Mindon", "Minkhaung", "Narathihapate", "Sawlat",
                "Dhammazedi", "Nanda", "Alompra", "Theinbyu", "Zeya", // Leaders of Burma
                "Uthong", "Ramkhamhaeng", "Jayavarman", "Mahathammaracha", "Chakrapat", "Bhava", "Vijayabahu", "Suryavarman",
                "Isanavarman", "Narai", "Rama", "Naresuan", "Borommatrailokkanat", "Sanphet",
                "Taksin", "Rama", "Chakkraphat", // Leaders of Thailand
                "Udayadityavarman", "Bhavavarman", "Yasovarman", "Indravarman",
                "Siddhārtha", "Rajendravarman", "Harivarman", // Khmer Empire leaders
                "Norodom", "Sisowath", "Sothear", "Sovan", // Khmer Kingdom leaders
                "Trung", "Lạc", "Hùng", "Mã", "Lý", "Đinh", "Ngô", "Tô", "Vũ", "Hà", "Nguyễn",
                "Trần", "Lê", "Thiệu", "Phan", "Văn", "Bảo", // Vietnamese
                "Sackarin", "Oudom", "Vientiane", "Xaysetha", "Chao", "Khoun", "Sao", "Sipsong", "Setthathirath", "Oudomxay", "Sethathirath",
                "Nakhone", "Khamsouk", "Sangkhathai", "Somxay", // Laotian
                "Raja", "Parameswara", "Mahmud", "Ali", "Abu", "Dewa", "Iskandar", "Maharaja", "Hassan", // Malay
                "Zainal", "Shah", "Alauddin", "Ahmad", "Abdullah", "Sulaiman", "Abdurrahman", "Muhammad", "Mansur", // Muslim Malay
                "Rizal", "Raden", "Brahma", "Diponegoro", "Majapahit", "Sriwijaya", "Sunda", "Samudra", "Dewa", "Gajah", "Adityawarman", // Indonesian
                "Agung", "Alauddin", "Banten", "Pangeran", "Hasanuddin", "Ibrahim",
                "Bali", "Datu", "Lakan", "Mangubat", "Kalantiaw", "Bayani", "Bantugan", "Lakandula", "Aguinaldo", // Filipino
                "Kudarat", "Soliman", "Lapulapu", "Bolkiah", "Matanda", "Tumatang", "Aji", "Lakandula",
                "Arua", "Bena", "Ebia", "Kila", "Noga", "Rara", "Soso", "Tangi", "Wasi" // Kalinga
            };
        }
        if (map == "Mediterranean")
        {
            leaderName = new List<string>
            {
                "Romulus", "Numa", "Tullus", "Ancus", "Tarquinius", "Servius", "Appius",
                "Scipio", "Cato", "Cornelius", "Julius", "Augustus",
                "Giovanni", "Francesco", "Matteo", "Pietro", "Lorenzo", "Federico", "Luigi", "Carlo", "Ruggero", "Alfonso",
                "Ambiorix", "Vercingetorix", "Diviciacus", "Lugotorix", "Orgetorix", "Brennus", "Dumnorix", "Epasnactus", "Segovax", "Commius",
                "Pepin", "Charles", "Louis", "Clovis", "Dagobert", "Hugh", "Philip", "Robert", "Geoffrey", "Godfrey",
                "Viriathus", "Indibilis", "Mandonio", "Lusitanus", "Argantonius", "Tautalus", "Celtiberus",
                "Himilco", "Bostar", "Asdrubal", // Aragon leaders mostly royal names
                "Fernando", "Alfonso", "Sancho", "Ramiro", "Rodrigo", "Garcia", "Pedro", "Jaime", "Enrique", "Berenguer", "Isabella",
                "Viriato", "Caros", "Lusio", "Ambonus", "Cassius", "Balcus", "Aulicus", "Conimbrus", "Turdulus", "Bracarus",
                "Afonso", "Sancho", "Henrique", "João", "Pedro", "Fernando", "Dinis", "Manuel", "Antão", "Teodósio",
                "Juba", "Bocchus", "Micipsa", "Masinissa", "Syphax", "Jugurtha", "Hiarbas", "Gulussa", "Capussa", "Vermina",
                "Idris", "Yusuf", "Ali", "Abdallah", "Musa", "Tariq", "Mohammed", "Omar", "Ismail", "Abu",
                "Hannibal", "Hamilcar", "Hasdrubal", "Mago", "Carthalo", "Gisco", "Mathos", "Naravas", "Bomilcar", "Spendius",
                "Ziyadat", "Muhammad", "Ibrahim", "Ahmad", "Abu", "Mansur", "Yahya", "Uthman", "Habib", "Nasir",
                "Narmer", "Djoser", "Sneferu", "Khufu", "Menkaure", "Hatshepsut", "Thutmose", "Amenhotep", "Akhenaten", "Ramses",
                "Saladin", "Al-Aziz", "Baybars", "Qutuz", "Al-Kamil", "Al-Mansur", "Al-Nasir", "Shajar", "Barquq", "Tumanbay",
                "Divico", "Orgentorix", "Casticus", "Boiocalus", "Nammeius", "Verucloetius", "Camulos",
                "Segovesus", "Adgandestrius", "Dumnorix",
                "Arnold", "Werner", "Rudolph", "Conrad", "Hermann", "Ulrich", "Berthold", "Adalbert", "Hartmann", "Otto",
                "Perseus", "Burebista", "Decabalus", "Thrasybulus", "Pleuratus", "Crestos", "Bato", "Dardanius", "Cersobleptes", "Sitalces",
                "Stefan", "Vladislav", "Lazar", "Dušan", "Boris", "Radomir",
                "Radoslav", "Vuk", "Đorđe", "Vojislav",
                "Alexander", "Leonidas", "Pericles", "Demosthenes", "Eurydice", "Philip",
                "Cleomenes", "Antigonus", "Themistocles", "Aristotle",
                "Michael", "Andronicus", "Constantine", "John", "Alexios", "Andreas", "Manuel", "Niketas", "Isaac", "Alexandros",
                "Attila", "Bleda", "Alaric", "Etele", "Ruga", "Dengizich", "Ernak", "Vitamir", "Ariogaisus", "Rodulf",
                "László", "Béla", "Árpád", "Géza", "Stephan", "Coloman", "Kálmán", "Imre", "Endre", "Ottó",
                "Decebalus", "Burebista", "Rhoemetalces", "Dapyx", "Cotiso", "Zalmodegikos", "Comosicus", "Thiamar", "Oroles", "Scorilo",
                "Vlad", "Mircea", "Neagoe", "Radu", "Ștefan", "Iancu", "Matei", "Basarab", "Alexandru", "Vasile",
                "Midas", "Croesus", "Ariobarzanes", "Mithridates", "Antiochus", "Hellenicus", "Eumenes", "Ariarathes", "Ptolemy", "Laodice",
                "Selim", "Osman", "Mehmed", "Bayezid", "Ahmet", "Murad", "Mustafa", "Korkut", "Suleiman",
                "Skylas", "Borys", "Volodymyr", "Oleg", "Svyatoslav", "Danylo", "Yaropolk", "Igor", "Vladimir", "Rurik", "Yaroslav", "Vsevolod",
                "Vladimir", "Sviatoslav", "Bohdan", "Andriy", "Roman", "Oleksandr", "Yevhen", "Mstyslav",
                "Pharnavaz", "Mirian", "Amazasp", "Tiridates", "Arsaces", "Mithridates",
                "Bagration", "Vakhtang", "Pharnakes", "Pythodoris", "David", "George", "Vache", "Ashot", "Tamar", "Lasha", "Giorgi", "Bagration", "Vakhtang", "Leon",
                "Shammar", "Amr", "Mudrikah", "Hashim", "Qusayy", "Abd al-Muttalib", "Sa'd", "Yarim", "Jahsh", "Zayd", "Abu Bakr", "Umar", "Uthman", "Ali",
                "Harun", "Al-Mahdi", "Al-Rashid", "Imam", "Salih", "Suleiman"
            };
        }
        if (map == "Caribbean")
        {
            leaderName = new List<string>()
            {
                "Acamapichtli", "Huitzilihuitl", "Chimalpopoca", "Itzcoatl", "Moctezuma", "Cuitlahuac", "Cuauhtemoc", "Tlacaelel", "Nezahualcoyotl", "Tizoc", "Pacal", "Yax Kuk Mo", "K'inich", "Jasaw", "Kan Bahlam", "Yaxun", "Balaj Chan", "Chak Tok Ich'aak", "Itzamnaaj", "Ux Yop Huun", // Mesoamerican
                "Anacaona", "Guarionex", "Caonabo", "Hatuey", "Agüeybaná", "Caciba", "Yuisa", "Cotubanamá", "Mayobanex", "Guacanagaríx", // Borikén
                "Osceola", "Coacoochee", "Holata", "Micanopy", "Abiaka", "Tustenuggee", "Yaha", "Chitto", "Halleck", // Seminole / Creek
                "Bochica", "Nemqueteba", "Sugamuxi", "Nemequene", "Tisquesusa", "Quemuenchatocha", "Sagipa", "Chibchacum", "Tunja", "Zaquesazipa",
                "Mintahoyo", "Phalista", "Tokholthlachah", "Pistahlahtubee", "Eiochetubbe", "Taskietoka", "Mingatuska", "Hiahidock", "Kardy", "Chowabah",
                "Tiohtow", "Tchowainin", "Soakiantow", "Pascac", "Taraque", "Zopahua", "Sopa", "Yel", "Xiloxoch", "Panhop", "Kaviu"
            };
        }
        if (map == "Central Europe")
        {
            leaderName = new List<string>
            {
                "Frederick", "William", "Charles", "Otto", "Maximilian", "Henry", "Leopold", "Louis", "Ernest", "Albert",
                "Sophia", "Augusta", "Maria", "Theresa", "Caroline", "Louisa", "Matilda", "Adelaide", "Amalia", "Elisabeth",
                "Louis", "Charles", "Henry", "Philip", "Francis", "Robert", "Hugh", "John", "Theobald", "Rene", // first old French
                "Marie", "Catherine", "Isabelle", "Marguerite", "Anne", "Blanche", "Jeanne", "Eleanor", "Louise", "Adelaide",
                "Olaf", "Eric", "Harald", "Magnus", "Canute", "Sweyn", "Christian", "Frederick", "Haakon", "Sigurd",
                "Margaret", "Ingrid", "Astrid", "Sigrid", "Ragnhild", "Kristina", "Gunhild", "Thyra", "Helga", "Estrid",
                "Victor", "Umberto", "Charles", "Emanuele", "Ludovico", "Ferdinando", "Giovanni", "Leopoldo", "Filippo", "Alfonso",
                "Maria", "Isabella", "Caterina", "Luisa", "Beatrice", "Eleonora", "Giovanna", "Adelaide", "Margherita", "Chiara",
                "Władysław", "Kazimierz", "Bolesław", "Mieszko", "Zygmunt", "Leszek", "Przemysł", "Henryk", "Jan", "Stanisław", // Polish
                "Jadwiga", "Anna", "Zofia", "Elżbieta", "Katarzyna", "Barbara", "Maria", "Helena", "Agnieszka", "Krystyna",
                "Václav", "Boleslav", "Přemysl", "Otakar", "Ladislav", "Vratislav", "Karel", "Zikmund", "Jan", "Jiří",  // Czech
                "Ludmila", "Eliška", "Anna", "Kunhuta", "Jitka", "Markéta", "Hedvika", "Marie", "Kateřina", "Alžběta",
                "Mindaugas", "Vytautas", "Gediminas", "Algirdas", "Jogaila", "Kęstutis", "Ringaudas", "Švitrigaila", "Traidenis", "Dausprungas", // Lithuanian
                "Birutė", "Aldona", "Gaudimantė", "Rimgailė", "Danutė", "Eglė", "Milda", "Giedrė", "Jadvyga", "Julija",
                "Ivan", "Peter", "Alexander", "Nicholas", "Boris", "Dmitry", "Vladimir", "Fyodor", "Mikhail", "Andrei", // original Russian
                "Anastasia", "Catherine", "Maria", "Sophia", "Alexandra", "Olga", "Elena", "Tatiana", "Natalia", "Irina", // Russian
                "Stefan", "Dušan", "Lazar", "Milos", "Petar", "Tomislav", "Marko", "Dragutin", "Radovan", "Vladislav", // Serbian
                "Milica", "Jelena", "Anastasija", "Teodora", "Zora", "Marija", "Katarina", "Danica", "Radmila", "Nada",
                "Stephen", "Ladislaus", "Béla", "Geza", "Coloman", "Andrew", "Imre", "Mátyás", "Károly", "György", // Hungarian
                "Margaret", "Elizabeth", "Mary", "Anne", "Cecilia", "Gisela", "Beatrice", "Kinga", "Hedwig", "Agnes"
            };
        }
        if (map == "Appalachia")
        {
            leaderName = new List<string>() {
                // Cherokee
                "Adsila", "Ahyoka", "Ama", "Awinita", "Dalonige", "Galilahi", "Ghigau", "Inola", "Kamama", "Leotie",
                "Nanyehi", "Oconostota", "Onacona", "Salali", "Sequoyah", "Tayanita", "Tsula", "Unega", "Woya", "Yona",
                // Iroquios Confederacy
                "Awenhai", "Deyenuh", "Etenia", "Gahrahhon", "Hahnee", "Kanonhgwenn", "Kanyenke", "Katsitsionni", "Kawenniiostha", "Onatah",
                "Onenh", "Onyata", "Rawenniyo", "Skanawate", "Tahneh", "Tekakwitha", "Teyohahake", "Wathahine", "Yowahne", "Yowane",
                "Hiawatha",
                // Lenape
                "Achak", "Aiyana", "Chenoa", "Chumani", "Enola", "Halona", "Istas", "Kanti", "Luyu", "Mika",
                "Nokosi", "Olathe", "Peta", "Sakari", "Tadita", "Tayanita", "Una", "Waya", "Yansa", "Zihna",
                // Powhatan
                "Awanata", "Chenoa", "Chitto", "Coahoma", "Enola", "Etu", "Halona", "Heskovizenako", "Hokolesqua", "Istas",
                "Kanti", "Luyu", "Mika", "Nokosi", "Olathe", "Onatah", "Peta", "Sakari", "Tadita", "Yona",
                // Powhatan leaders
                "Amocis", "Aponi", "Cuttatawomen", "Kawasha", "Kitchi", "Matoaka", "Matowax", "Mekledoodum", "Nepawhew", "Opechancanough",
                "Pocahontas", "Pocoughtaonack", "Reyehough", "Taux", "Tsenacommacah", "Wahunsenacawh", "Weroance", "Winanuske",
                "Winganuske", "Wingina",
                // Shawnee
                "Alosaka", "Awanata", "Chenoa", "Cholena", "Dakota", "Enola", "Halona", "Kanti", "Kaya", "Luyu",
                "Mika", "Nokosi", "Olathe", "Onatah", "Peta", "Sakari", "Tadita", "Una", "Waya", "Yansa",
                // Susquehannock
                "Apenimon", "Aquenah", "Chenoa", "Cholena", "Enola", "Halona", "Kanti", "Kaya", "Luyu", "Mika",
                "Nokosi", "Olathe", "Onatah", "Peta", "Sakari", "Tadita", "Una", "Waya", "Yansa",
                // Sioux
                "Zitkala", "Akecheta", "Chaska", "Chumani", "Dakota", "Hanska", "Heyoka", "Isha", "Kangee", "Lakota",
                "Maka", "Nakota", "Ojinjintka", "Ptesanwi", "Sakari", "Tatanka", "Tiwakan", "Wakanda", "Wicasa", "Winona",
                "Zitkala",
                // Montagnais-Naskapi
                "Atshen", "Ekuanitshit", "Innu", "Kakatshu", "Kaniuekutat", "Manitu", "Matshinanu", "Mestokosho", "Napeu", "Nishk",
                "Nukum", "Pekuakami", "Shashish", "Shushep", "Tshakapesh", "Tshinashk", "Tshishennu", "Uapush", "Uitshimau", "Uniam",
                // Ojibwe
                "Aanakwad", "Awendela", "Binesi", "Dakota", "Giiwedin", "Ishkode", "Kitchi", "Makade", "Miskwa", "Nokomis",
                "Ode", "Ogima", "Ozaawaa", "Sakari", "Shawano", "Waabaan", "Wabun", "Wenona", "Zhaawan", "Zhooniya"
            };
        }
    }

    // Update is called once per frame
    void Update()
    {
        // Refreshed every frame rather than when the turn changes, so any change to turnCount
        // shows on the next frame.
        turnText.text = "Turn: " + turnCount.ToString();
        // Keeps the nation panel closed for as long as the current card's result exists.
        if (isCreated == true)
        {
            NewNationInput.SetActive(false);
        }
        // The prompt only changes while a draw is allowed; with nextTurn false, the card title set
        // by Draw or ReDraw stays on screen.
        if(nextTurn == true)
        {
            if (brush.nationSelected == true && isUniting == false)
            {
                cardText.text = "Draw Card";
            }

            // New Leader clears nationSelected, so this branch asks the player to pick a nation
            // again before Draw will accept the next press.
            if (brush.nationSelected == false)
            {
                if (cardName == "New Leader")
                {
                    cardText.text = "New Leader, Select Nation";
                }

                else
                {
                    cardText.text = "Select Nation";
                }
            }
        }
      

        // Draw checks its own gate, so pressing Space while a card is unfinished is ignored.
        if (Input.GetKeyDown(KeyCode.Space))
        {
           Draw();
        }
    }

    /// <summary>
    /// Called after the faith panel is confirmed. The name and colour are appended to the parallel
    /// faith lists, so Count - 1 is the index of the new faith, which AdoptFaith receives for
    /// brush.selectedNation. With two faiths already listed, the new one gets index 2.
    /// </summary>
    public void NewFaith()
    {
        tileMan.faithNames.Add(faithName.text);
        NewNationInput.SetActive(false);
        NewFaithInput.SetActive(false);
        // The colour is appended before AdoptFaith runs, so both faith lists already hold the new
        // entry when it reads the index.
        tileMan.faithColors.Add(faithCol.currColor);

        tileMan.AdoptFaith(brush.selectedNation, tileMan.faithNames.Count - 1);

        // Resetting selectedNation to 0 and setting nextTurn and isCreated ends the card: Update
        // hides the panel, and Draw may run again once a nation is selected.
        brush.selectedNation = 0;
        nextTurn = true;
        isCreated = true;
        // StartCoroutine returns the handle that Draw later passes to StopCoroutine.
        brush.currCoroutine = brush.StartCoroutine(brush.inspectNation());

    }
  
    /// <summary>
    /// Called after the nation panel is confirmed. It appends one entry to each of leaderNames,
    /// leaderTraits, terrainTraits, kingdomNames and kingdomColors, keeping them index-aligned, so
    /// Count - 1 of any of them is the new nation.
    /// </summary>
    public void NewNation()
    {
        // Random.Range with int bounds excludes the upper bound, so the index runs from 0 to Count
        // - 1.
        tileMan.leaderNames.Add(leaderName[UnityEngine.Random.Range(0, leaderName.Count)]);
        tileMan.leaderTraits.Add(leaderTrait[UnityEngine.Random.Range(0, leaderTrait.Count)]);
        tileMan.terrainTraits.Add(terrainTrait[UnityEngine.Random.Range(0, terrainTrait.Count)]);
        tileMan.kingdomNames.Add(inputName.text);
        NewNationInput.SetActive(false);
        NewFaithInput.SetActive(false);
        tileMan.kingdomColors.Add(colPic.currColor);

        // Marks a nation as chosen, so Draw's gate can pass once the card is over.
        brush.nationSelected = true;
        // A fresh nation also gets its own origin entry and one full maxPower of paint on top of
        // any power left over.
        if (isSplitting == false)
        {
            tileMan.originNames.Add(inputName.text);
            tileMan.originColors.Add(colPic.currColor);
            brush.colorPower += brush.maxPower; //Give a bit more push
            // selectedFaith and selectedOrigin tell the brush which faith and origin to paint; the
            // origin is the one just appended.
            brush.selectedFaith = 0;
            brush.currCoroutine = brush.StartCoroutine(brush.colorBrush());
            brush.selectedOrigin = tileMan.originNames.Count-1; 
        }

        else
        {
            // The power budget comes from the size of the nation being split, saved in
            // brush.splitNation by Draw. With 30 tiles, a Split adds 30 / 2 = 15 and a Small Split
            // 30 / 4 = 7, since the division is on ints.
            tileCount = tileMan.GetTileCountForKingdom(brush.splitNation);
            if(cardName == "Split")
            {
                brush.colorPower += tileCount / 2;
            }
            
            if(cardName == "Small Split")
            {
                brush.colorPower += tileCount / 4;
            }
            brush.currCoroutine = brush.StartCoroutine(brush.SplitNation());
        }
        
        // These are set after StartCoroutine, which runs the coroutine up to its first yield
        // before returning. From the next frame on, the brush sees the new nation and leader
        // indexes.
        brush.pickedLeader = tileMan.leaderNames.Count - 1;
        brush.selectedNation = tileMan.kingdomNames.Count -1;
        isCreated = true;
    }

    /// <summary>
    /// Restarts the work of the card in play, chosen by cardName, without drawing a new card,
    /// counting a turn or adding power. The exception is the Union fallback, which adds maxPower on
    /// every call. It relies on isCreated, isBuilt and hasUnited to know how far the card got.
    /// </summary>
    public void ReDraw()
    {
        // Expand cards resume painting while colorPower is above zero, and switch to inspectNation
        // once it is zero or below.
        if (cardName == "Large Expand")
        {
            isSplitting = false;
            cardText.text = "LARGE EXPAND";
            if (brush.colorPower > 0)
            {
                brush.currCoroutine = brush.StartCoroutine(brush.colorBrush());
            }

            if (brush.colorPower <= 0)
            {
                brush.currCoroutine = brush.StartCoroutine(brush.inspectNation());
            }
        }

        if (cardName == "Medium Expand")
        {
            isSplitting = false;
            cardText.text = "MEDIUM EXPAND";
            if (brush.colorPower > 0)
            {
                brush.currCoroutine = brush.StartCoroutine(brush.colorBrush());
            }

            if (brush.colorPower <= 0)
            {
                brush.currCoroutine = brush.StartCoroutine(brush.inspectNation());
            }
        }

        if (cardName == "Small Expand")
        {
            isSplitting = false;
            cardText.text = "SMALL EXPAND";
            if (brush.colorPower > 0)
            {
                brush.currCoroutine = brush.StartCoroutine(brush.colorBrush());
            }

            if (brush.colorPower <= 0)
            {
                brush.currCoroutine = brush.StartCoroutine(brush.inspectNation());
            }
        }
        // Before the panel is confirmed, it reopens the empty name panel; afterwards it treats the
        // card like an expand and resumes painting or inspection.
        if (cardName == "New Nation")
        {
            if (isCreated == false)
            {
                // Clearing the text makes each reopened panel start empty.
                inputName.text = null;
                NewFaithInput.SetActive(false);
                NewNationInput.SetActive(true);
            }

            else if (isCreated == true)
            {
                NewNationInput.SetActive(false);
                NewFaithInput.SetActive(false);
                brush.nationSelected = true;
                if (brush.colorPower > 0)
                {
                    brush.currCoroutine = brush.StartCoroutine(brush.colorBrush());
                }

                if (brush.colorPower <= 0)
                {
                    brush.currCoroutine = brush.StartCoroutine(brush.inspectNation());
                }
            }
            
            isSplitting = false;
            cardText.text = "NEW NATION";
        }
        // Same as New Nation, but it keeps isSplitting true and, before confirmation, records the
        // selected nation as the one to split, because NewNation later moves selectedNation to the
        // new nation.
        if (cardName == "Split")
        {
            cardText.text = "SPLIT";
            isSplitting = true;
            if (isCreated == false)
            {
                inputName.text = null;
                NewFaithInput.SetActive(false);
                NewNationInput.SetActive(true);
                brush.splitNation = brush.selectedNation;
            }

            else if (isCreated == true)
            {
                NewFaithInput.SetActive(false);
                NewNationInput.SetActive(false);
                brush.nationSelected = true;
                if (brush.colorPower > 0)
                {
                    brush.currCoroutine = brush.StartCoroutine(brush.SplitNation());
                }
                if (brush.colorPower <= 0)
                {
                    brush.currCoroutine = brush.StartCoroutine(brush.inspectNation());
                }
            }
        }
        // Follows the Split branch step for step; only the quarter-size power added in NewNation
        // differs.
        if(cardName == "Small Split")
        {
            cardText.text = "SMALL SPLIT";
            isSplitting = true;
            if (isCreated == false)
            {
                inputName.text = null;
                NewFaithInput.SetActive(false);
                NewNationInput.SetActive(true);
                brush.splitNation = brush.selectedNation;
            }

            else if (isCreated == true)
            {
                NewFaithInput.SetActive(false);
                NewNationInput.SetActive(false);
                brush.nationSelected = true;
                if (brush.colorPower > 0)
                {
                    brush.currCoroutine = brush.StartCoroutine(brush.SplitNation());
                }
                if (brush.colorPower <= 0)
                {
                    brush.currCoroutine = brush.StartCoroutine(brush.inspectNation());
                }
            }
        }
        
        // Needs more than two kingdoms, that is three or more. Until a union is made, the unite
        // button replaces the select button and isUniting blocks Draw; once hasUnited is true, the
        // flag is dropped so Draw can run.
        if (cardName == "Union")
        {
            if (tileMan.kingdomNames.Count > 2)
            {
                brush.currCoroutine = brush.StartCoroutine(brush.inspectNation());
                if(hasUnited == false)
                {
                    brush.uniteButton.SetActive(true);
                    brush.selectButton.SetActive(false);
                    isUniting = true;
                    cardText.text = "UNION";
                }
                else
                {
                    brush.uniteButton.SetActive(false);
                    isUniting = false;
                }
            }
            else
            {
                // With two kingdoms or fewer, the card plays as a Large Expand, adding maxPower
                // without the tile bonus Draw gives that card.
                isSplitting = false;
                cardText.text = "LARGE EXPAND";
                brush.colorPower += brush.maxPower;
                brush.currCoroutine = brush.StartCoroutine(brush.colorBrush());
            }
        }

        // Clears the selection, nextTurn and nationSelected while inspectNation runs, so Draw
        // stays blocked until both are set again.
        if (cardName == "New Leader")
        {
            brush.selectedNation = 0;
            nextTurn = false;
            brush.nationSelected = false;
            brush.currCoroutine = brush.StartCoroutine(brush.inspectNation());
        }

        // isBuilt decides whether to finish the turn or go on placing a castle with foundCity.
        if (cardName == "Build Castle")
        {
            if (isBuilt == true)
            {
                nextTurn = true;
                brush.currCoroutine = brush.StartCoroutine(brush.inspectNation());
            }

            if (isBuilt == false)
            {
                cardText.text = "BUILD CASTLE";
                nextTurn = false;
                brush.currCoroutine = brush.StartCoroutine(brush.foundCity());
            }
           
        }

        // Before the faith is created, the panel reopens with an empty name and nextTurn off;
        // after NewFaith, it only closes the panels and resumes inspection.
        if (cardName == "Found Religion")
        {
            if (isCreated == false)
            {
                faithName.text = null;
                isCreated = false;
                cardText.text = "FOUND RELIGION";
                nextTurn = false;
                NewNationInput.SetActive(false);
                NewFaithInput.SetActive(true);
            }

            if (isCreated == true)
            {
                NewFaithInput.SetActive(false);
                NewNationInput.SetActive(false);
                brush.currCoroutine = brush.StartCoroutine(brush.inspectNation());
            }
        }

        // Adopting needs at least two faiths; with fewer, the card falls back to the Found
        // Religion panel. Until hasUnited is true only the faith button shows, and afterwards the
        // select button returns.
        if (cardName == "Adopt Religion")
        {
            if (tileMan.faithNames.Count >= 2)
            {
                isUniting = true;
                cardText.text = "ADOPT RELIGION";
                brush.currCoroutine = brush.StartCoroutine(brush.inspectNation());
                if (hasUnited == false)
                {
                    brush.selectButton.SetActive(false);
                    brush.uniteButton.SetActive(false);
                    brush.faithButton.SetActive(true);
                }

                else
                {
                    brush.uniteButton.SetActive(false);
                    brush.faithButton.SetActive(false);
                    brush.selectButton.SetActive(true);
                }
            }
            else
            {
                if (isCreated == false)
                {
                    faithName.text = null;
                    isCreated = false;
                    cardText.text = "FOUND RELIGION";
                    nextTurn = false;
                    NewNationInput.SetActive(false);
                    NewFaithInput.SetActive(true);
                }

                if (isCreated == true)
                {
                    NewFaithInput.SetActive(false);
                    NewNationInput.SetActive(false);
                    brush.currCoroutine = brush.StartCoroutine(brush.inspectNation());
                }
            }
           
        }

    }

    /// <summary>
    /// Weighted pick: a uniform value from 0 to the sum of weights is matched against running
    /// totals. With weights 3, 1 and 0 the total is 4; a roll of 3.5 passes the first card's total
    /// of 3 and stops at the second, where the sum reaches 4. Range with float bounds can return
    /// either end.
    /// </summary>
    public Card pickCard()
    {
        float totalWeight = 0;

        foreach (Card o in allCards)
        {
            totalWeight += o.weight;
        }

        float randomWeight = UnityEngine.Random.Range(0f, totalWeight);
        float sum = 0;

        foreach (Card o in allCards)
        {
            sum += o.weight;

            // The weight check keeps zero-weight cards from being chosen when the roll lands
            // exactly on the running sum, for example a roll of 0 with a first card of weight 0.
            if(randomWeight <= sum && o.weight > 0)
            {
                return o;
            }
        }
        // Reached with an empty deck or when every weight is zero, since no card then passes the
        // weight check.
        return null;
    }

    /// <summary>
    /// Starts a new turn only while a draw is allowed, a nation is selected and no union or
    /// adoption is pending. It clears the per-turn state, counts the turn, draws a card, stops the
    /// brush's running coroutine and refreshes fortress protection. It then sets up the drawn card;
    /// the names below are distinct, so at most one branch runs.
    /// </summary>
    public void Draw()
    {
        if (nextTurn == true && brush.nationSelected == true && isUniting == false)
        {
            // Panel texts, cardName and the per-turn flags are cleared first, so Update and ReDraw
            // only ever see the new card's state.
            faithName.text = null;
            inputName.text = null;
            cardName = null;
            hasUnited = false;
            isBuilt = false;
            // The turn is counted even when the drawn card starts nothing.
            turnCount++;

            Card pick = pickCard();
            cardName = pick.cardName;
            // The previous card's coroutine is stopped before the branches below store a new
            // handle in currCoroutine.
            brush.StopCoroutine(brush.currCoroutine);

            // Every fortress location found in tileDataDict is refreshed for the kingdom that owns
            // its tile now; locations missing from the dictionary are skipped.
            foreach (Vector3Int fortLoc in tileMan.fortLocations)
            {
                if (tileMan.tileDataDict.TryGetValue(fortLoc, out TileData data))
                {
                    int kingdomIndex = data.kingdomIndex;
                    tileMan.UpdateFortressProtection(fortLoc, kingdomIndex);
                }
            }

            // Expand cards add a base share of maxPower plus one per five tiles the selected
            // nation already owns. With maxPower 20 and 23 tiles, Large adds 20 + 4 = 24, Medium
            // 10 + 4 = 14 and Small 5 + 4 = 9, if maxPower is an int.
            if (pick.cardName == "Large Expand")
            {
                isSplitting = false;
                cardText.text = "LARGE EXPAND";
                nextTurn = false;
                tileCount = tileMan.GetTileCountForKingdom(brush.selectedNation); // Get tile count
                brush.colorPower += brush.maxPower + tileCount/5;
                brush.currCoroutine = brush.StartCoroutine(brush.colorBrush());

            }

            if (pick.cardName == "Medium Expand")
            {
                isSplitting = false;
                cardText.text = "MEDIUM EXPAND";
                nextTurn = false;
                tileCount = tileMan.GetTileCountForKingdom(brush.selectedNation);
                brush.colorPower += (brush.maxPower /2) + tileCount / 5;
                brush.currCoroutine = brush.StartCoroutine(brush.colorBrush());

            }

            if (pick.cardName == "Small Expand")
            {
                isSplitting = false;
                cardText.text = "SMALL EXPAND";
                nextTurn = false;
                tileCount = tileMan.GetTileCountForKingdom(brush.selectedNation);
                brush.colorPower += (brush.maxPower /4) + tileCount / 5;
                brush.currCoroutine = brush.StartCoroutine(brush.colorBrush());

            }

           // Opens an empty name panel and holds the turn; NewNation completes the card.
           if (pick.cardName == "New Nation")
            {
                isCreated = false;
                isSplitting = false;
                cardText.text = "NEW NATION";
                inputName.text = null;
                NewFaithInput.SetActive(false);
                NewNationInput.SetActive(true);
                nextTurn = false;

            }

            // splitNation must be saved now, because NewNation sets selectedNation to the nation
            // it creates.
            if (pick.cardName == "Split")
            {
                isCreated = false;
                cardText.text = "SPLIT";
                inputName.text = null;
                NewFaithInput.SetActive(false);
                NewNationInput.SetActive(true);
                nextTurn = false;
                isSplitting = true;
                brush.splitNation = brush.selectedNation;

            }

            if (pick.cardName == "Small Split")
            {
                isCreated = false;
                cardText.text = "SMALL SPLIT";
                inputName.text = null;
                NewFaithInput.SetActive(false);
                NewNationInput.SetActive(true);
                nextTurn = false;
                isSplitting = true;
                brush.splitNation = brush.selectedNation;

            }

            // Needs three or more kingdoms; otherwise the card plays as a Large Expand with
            // maxPower only and no tile bonus.
            if (pick.cardName == "Union")
            {
                if (tileMan.kingdomNames.Count > 2)
                {
                    isUniting = true;
                    cardText.text = "UNION";
                    brush.currCoroutine = brush.StartCoroutine(brush.inspectNation());
                    brush.selectButton.SetActive(false);
                    brush.uniteButton.SetActive(true);
            }
                else
                {
                    isSplitting = false;
                    cardText.text = "LARGE EXPAND";
                    brush.colorPower += brush.maxPower; //Give a bit more push
                    nextTurn = false;
                    brush.currCoroutine = brush.StartCoroutine(brush.colorBrush());
                }

            }

            // Replaces the name and both traits in place at the index held in brush.pickedLeader,
            // so no list grows. This branch does not clear nextTurn.
            if(pick.cardName == "New Leader")
            {
                cardText.text = "NEW LEADER";
                tileMan.leaderNames[brush.pickedLeader] = leaderName[UnityEngine.Random.Range(0, leaderName.Count)];
                tileMan.leaderTraits[brush.pickedLeader] = leaderTrait[UnityEngine.Random.Range(0, leaderTrait.Count)];
                tileMan.terrainTraits[brush.pickedLeader] = terrainTrait[UnityEngine.Random.Range(0, terrainTrait.Count)];

                brush.selectedNation = 0;
                brush.currCoroutine = brush.StartCoroutine(brush.inspectNation());
            }

            // foundCity runs with nextTurn off; ReDraw checks isBuilt to tell whether the castle
            // is done.
            if (pick.cardName == "Build Castle")
            {
                cardText.text = "BUILD CASTLE";
                nextTurn = false;
                brush.currCoroutine = brush.StartCoroutine(brush.foundCity());

            }

            // faithName was already emptied at the top of Draw; this opens the faith panel that
            // NewFaith completes.
            if (pick.cardName == "Found Religion")
            {
                inputName.text = null;
                isCreated = false;
                cardText.text = "FOUND RELIGION";
                nextTurn = false;
                NewNationInput.SetActive(false);
                NewFaithInput.SetActive(true);

            }

            // With two or more faiths, the faith button replaces the select button and isUniting
            // blocks further draws; with fewer, it opens the Found Religion panel instead.
            if (pick.cardName == "Adopt Religion")
            {
                if (tileMan.faithNames.Count >= 2)
                {
                    isUniting = true;
                    cardText.text = "ADOPT RELIGION";
                    brush.currCoroutine = brush.StartCoroutine(brush.inspectNation());
                    brush.selectButton.SetActive(false);
                    brush.faithButton.SetActive(true);
                }

                else
                {
                    isCreated = false;
                    cardText.text = "FOUND RELIGION";
                    nextTurn = false;
                    NewNationInput.SetActive(false);
                    NewFaithInput.SetActive(true);
                }
               
            }

        }
    }
}
