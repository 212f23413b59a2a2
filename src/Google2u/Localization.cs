using System.Collections.Generic;
namespace Google2u
{
	// Generated from the localization sheet, one row per rowIds member in its order, one column per
	// language (LocalizationRow.Columns). Rows the game shows no text for are left empty.
	public sealed partial class Localization
	{
		private Localization()
		{
			Rows = new List<LocalizationRow>
			{
				new LocalizationRow("EN", "AR"), // HEADER_CODE
				new LocalizationRow("English", "العربية"), // HEADER_VALUE
				new LocalizationRow("English", "Arabic"), // HEADER_UNITY_CODE
				new LocalizationRow("", ""), // HEADER_VALUE_3
				new LocalizationRow("", ""), // HEADER_VALUE_4
				new LocalizationRow("", ""), // HEADER_VALUE_5
				new LocalizationRow("", ""), // ID_PLAY
				new LocalizationRow("", ""), // ID_SHARE
				new LocalizationRow("", ""), // ID_SETTING
				new LocalizationRow("", ""), // ID_RATE
				new LocalizationRow("", ""), // ID_STORE
				new LocalizationRow("", ""), // ID_SOUND
				new LocalizationRow("", ""), // ID_RATE_US
				new LocalizationRow("Full", "ممتلئ"), // ID_FULL
				new LocalizationRow("Refill all your lives.", "املأ كل حياتك."), // ID_BUY_FULL_LIFE_TEXT
				new LocalizationRow("Level", "المستوى"), // ID_LEVEL
				new LocalizationRow("Ready!", "جاهز!"), // ID_READY
				new LocalizationRow("", ""), // ID_GO
				new LocalizationRow("", ""), // ID_PAUSE
				new LocalizationRow("Bomb", "قنبلة"), // ID_BOMB
				new LocalizationRow("Blasts the bubbles around it.", "تفجر الفقاعات من حولها."), // ID_BOMB_DETAILS
				new LocalizationRow("Magic", "سحر"), // ID_MAGIC
				new LocalizationRow("Matches any color.", "يطابق أي لون."), // ID_MAGIC_DETAILS
				new LocalizationRow("Buy", "شراء"), // ID_BUY
				new LocalizationRow("Completed", "مكتمل"), // ID_COMPLETED
				new LocalizationRow("", ""), // ID_SCORE
				new LocalizationRow("", ""), // ID_BEST
				new LocalizationRow("", ""), // ID_FAILED
				new LocalizationRow("", ""), // ID_RESUME
				new LocalizationRow("Enable purchases", "تفعيل المشتريات"), // ID_ENABLE_BILLING
				new LocalizationRow("Purchases are off. Turn them on in the store settings.", "المشتريات معطلة. فعّلها من إعدادات المتجر."), // ID_ENABLE_IAP
				new LocalizationRow("", ""), // ID_EXIT_DIALOG
				new LocalizationRow("{0} gems added!", "تمت إضافة {0} جوهرة!"), // ID_ADDED_GOLD
				new LocalizationRow("Yes", "نعم"), // ID_YES
				new LocalizationRow("We love you!", "نحن نحبك!"), // ID_LOVE
				new LocalizationRow("No", "لا"), // ID_NO
				new LocalizationRow("Get {0} gems", "احصل على {0} جوهرة"), // ID_GET_GOLD
				new LocalizationRow("Gems", "جواهر"), // ID_GOLD
				new LocalizationRow("The birds miss you!", "الطيور تفتقدك!"), // ID_NOTI_MSG_1
				new LocalizationRow("New bubbles are waiting.", "فقاعات جديدة بانتظارك."), // ID_NOTI_MSG_2
				new LocalizationRow("Come back and rescue the birds!", "عد وأنقذ الطيور!"), // ID_NOTI_MSG_3
				new LocalizationRow("", ""), // ID_LANGUAGE
				new LocalizationRow("Welcome Pack", "حزمة الترحيب"), // ID_WELCOME_PACK
				new LocalizationRow("Premium Pack", "الحزمة المميزة"), // ID_PREMIUM_PACK
				new LocalizationRow("A start of gems and boosters.", "بداية من الجواهر والمعززات."), // ID_WELCOME_PACK_DESC
				new LocalizationRow("Lots of gems and boosters.", "الكثير من الجواهر والمعززات."), // ID_PREMIUM_PACK_DESC
				new LocalizationRow("", ""), // ID_NEWAPP_1
				new LocalizationRow("", ""), // ID_NEWAPP_2
				new LocalizationRow("Arrow", "سهم"), // ID_ARROW
				new LocalizationRow("Shows where your bubble goes.", "يُظهر أين تذهب فقاعتك."), // ID_ARROW_DETAILS
				new LocalizationRow("Longer aiming arrow!", "سهم تصويب أطول!"), // ID_ARROW_INCREASED
				new LocalizationRow("Unlocked!", "تم الفتح!"), // ID_UNLOCKED
				new LocalizationRow("Extra shots to clear the level.", "رميات إضافية لإنهاء المستوى."), // ID_LEVEL_UP_DESCRIPTION
				new LocalizationRow("Level Up", "ارتقاء"), // ID_LEVEL_UP
				new LocalizationRow("more gems, ends in", "جواهر أكثر، ينتهي خلال"), // ID_SALE_FOOTER
				new LocalizationRow("Best value!", "أفضل قيمة!"), // ID_BUY_BIG
				new LocalizationRow("Gem sale", "تخفيضات الجواهر"), // ID_SALE_NOTIF_TITLE
				new LocalizationRow("Get more gems for the same price.", "احصل على جواهر أكثر بنفس السعر."), // ID_SALE_NOTIF_DESC
				new LocalizationRow("{0} lives added!", "تمت إضافة {0} حياة!"), // ID_ADDED_LIFE
				new LocalizationRow("{0} Arrow added!", "تمت إضافة {0} سهم!"), // ID_ADDED_ARROW
				new LocalizationRow("Play more levels to unlock.", "العب مستويات أكثر لفتحه."), // ID_PLAY_MORE
				new LocalizationRow("Sale", "تخفيضات"), // ID_SALE
				new LocalizationRow("OK", "حسنًا"), // ID_OK
				new LocalizationRow("", ""), // ID_FREE_FULL_LIFE
				new LocalizationRow("Good!", "جيد!"), // ID_GOOD
				new LocalizationRow("Wonderful!", "مذهل!"), // ID_WONDERFUL
				new LocalizationRow("Awesome!", "رائع!"), // ID_AWESOME
				new LocalizationRow("Great!", "عظيم!"), // ID_GREAT
				new LocalizationRow("", ""), // ID_SUPERB
				new LocalizationRow("", ""), // ID_EXCELLENT
				new LocalizationRow("Lovable!", "محبوب!"), // ID_LOVABLE
				new LocalizationRow("Cute!", "لطيف!"), // ID_CUTE
				new LocalizationRow("", ""), // ID_MUSIC
				new LocalizationRow("", ""), // ID_CONTACT_US
				new LocalizationRow("", ""), // ID_RESTORE_COMPLETED
				new LocalizationRow("Christmas Pack", "حزمة عيد الميلاد"), // ID_CHRISTMAS_PACK
				new LocalizationRow("Gems and boosters for the holidays.", "جواهر ومعززات للعطلة."), // ID_CHRISTMAS_PACK_DESC
				new LocalizationRow("", ""), // ID_UPDATE_AVAILABLE_TITLE
				new LocalizationRow("", ""), // ID_UPDATE_AVAILABLE_DESC
				new LocalizationRow("Thank you for your review!", "شكرًا على تقييمك!"), // ID_FAKE_REVIEW_TEXT
				new LocalizationRow("Thank you!", "شكرًا لك!"), // ID_THANK_YOU
				new LocalizationRow("", ""), // ID_FOR_SHARING
				new LocalizationRow("", ""), // ID_SWEET
				new LocalizationRow("", ""), // ID_SELECT
				new LocalizationRow("", ""), // ID_SELECTED
				new LocalizationRow("Character", "الشخصية"), // ID_CHARACTER
				new LocalizationRow("", ""), // ID_ALL_LEVELS_COMPLETED
				new LocalizationRow("", ""), // ID_CONTINUE_TITLE
				new LocalizationRow("", ""), // ID_CONTINUE_DESCRIPTION
				new LocalizationRow("Coming soon", "قريبًا"), // ID_COMING_SOON
				new LocalizationRow("Gift", "هدية"), // ID_GIFT
				new LocalizationRow("No internet connection.", "لا يوجد اتصال بالإنترنت."), // ID_NO_INTERNET
				new LocalizationRow("", ""), // ID_HELLO
				new LocalizationRow("", ""), // ID_ANDROID_PHOTO_PERMISSION
				new LocalizationRow("Awarded", "تم المنح"), // ID_AWARDED
				new LocalizationRow("", ""), // ID_FEEDBACK
				new LocalizationRow("Random", "عشوائي"), // ID_RANDOM
				new LocalizationRow("Your friends are ahead of you.", "أصدقاؤك يسبقونك."), // ID_NOTI_MSG_4
				new LocalizationRow("A gift is waiting for you.", "هدية بانتظارك."), // ID_NOTI_MSG_5
				new LocalizationRow("The dragon is back!", "التنين عاد!"), // ID_NOTI_MSG_6
				new LocalizationRow("", ""), // ID_ANDROID_EXT_STORAGE_JUSTI_PHOTO
				new LocalizationRow("Permission needed", "الإذن مطلوب"), // ID_PERMISSION_REQUIRED
				new LocalizationRow("", ""), // ID_ADDED_PACK
				new LocalizationRow("", ""), // ID_HELP
				new LocalizationRow("Clears the whole row it lands in.", "تزيل الصف الذي تقع فيه كله."), // ID_THUNDER_BALL
				new LocalizationRow("Can't be popped; drop it by clearing the bubbles above it.", "لا يمكن فقعه؛ أسقطه بإزالة الفقاعات التي فوقه."), // ID_BLACK_STONE
				new LocalizationRow("Freezes the bubbles next to it until it is popped.", "تجمد الفقاعات المجاورة لها حتى تُفقع."), // ID_FROST_BUBBLE
				new LocalizationRow("Pops every bubble of the color that hits it.", "تفقع كل الفقاعات من لون الفقاعة التي تصيبها."), // ID_STAR_BUBBLE
				new LocalizationRow("Pop it quickly before it spreads.", "افقعها بسرعة قبل أن تنتشر."), // ID_SKELETON_BUBBLE
				new LocalizationRow("Takes two hits to break.", "تحتاج إلى ضربتين لتنكسر."), // ID_STONE_BUBBLE
				new LocalizationRow("Grows new bubbles around it.", "تنمو حولها فقاعات جديدة."), // ID_MUSHROOM
				new LocalizationRow("", ""), // ID_NEW_BALL
				new LocalizationRow("", ""), // ID_FB_REQUEST_JUSTIFICATION
				new LocalizationRow("", ""), // ID_FB_CANT_CONNECT
				new LocalizationRow("Connect", "اتصال"), // ID_CONNECT
				new LocalizationRow("", ""), // ID_FB_REQUEST_JUSTI_3
				new LocalizationRow("", ""), // ID_FB_REQUEST_JUSTI_4
				new LocalizationRow("", ""), // ID_FB_REQUEST_JUSTI_5
				new LocalizationRow("", ""), // ID_SOCIAL_REWARD_FB_INVITE
				new LocalizationRow("", ""), // ID_SOCIAL_REWARD_FB_POST
				new LocalizationRow("", ""), // ID_SOCIAL_REWARD_TWITTER_POST
				new LocalizationRow("", ""), // ID_SOCIAL_REWARD_VIDEO
				new LocalizationRow("", ""), // ID_REWARD
				new LocalizationRow("", ""), // ID_FREE
				new LocalizationRow("", ""), // ID_WHEEL_TAP_ANYWHERE
				new LocalizationRow("", ""), // ID_WHEEL_TAP_LONGER
				new LocalizationRow("Free spin in {0}", "دورة مجانية خلال {0}"), // ID_WHEEL_FREE_SPIN
				new LocalizationRow("", ""), // ID_MAGIC_WHEEL
				new LocalizationRow("", ""), // ID_NOW
				new LocalizationRow("", ""), // ID_PLAY_FRIENDS
				new LocalizationRow("Win", "فوز"), // ID_WIN
				new LocalizationRow("", ""), // ID_LEVEL_COMPLETED
				new LocalizationRow("Refill lives", "إعادة ملء الحياة"), // ID_REFILL_LIFE
				new LocalizationRow("New game", "لعبة جديدة"), // ID_NEW_GAME
				new LocalizationRow("Peek", "نظرة"), // ID_PEEK
				new LocalizationRow("Three Bubbles", "ثلاث فقاعات"), // ID_THREE_BUBBLE
				new LocalizationRow("See the bubbles that come next.", "شاهد الفقاعات القادمة."), // ID_PEEK_DESCRIPTION
				new LocalizationRow("Shoot three bubbles at once.", "ارمِ ثلاث فقاعات معًا."), // ID_THREE_BUBBLE_DETAILS
				new LocalizationRow("Three bubbles awarded!", "تم منح ثلاث فقاعات!"), // ID_THREE_BUBBLE_AWARDED
				new LocalizationRow("", ""), // ID_PEEK_AWARDED
				new LocalizationRow("Big Minion", "التابع الكبير"), // ID_MINION3
				new LocalizationRow("", ""), // ID_BOSS
				new LocalizationRow("", ""), // ID_MEET_BOSS
				new LocalizationRow("Magic is already loaded.", "السحر محمل بالفعل."), // ID_BOOST_MAGIC_WASTE
				new LocalizationRow("A bomb is already loaded.", "القنبلة محملة بالفعل."), // ID_BOOST_BOMB_WASTE
				new LocalizationRow("The arrow is already on.", "السهم مفعل بالفعل."), // ID_BOOST_ARROW_WASTE
				new LocalizationRow("Nothing more to peek at.", "لا شيء آخر لرؤيته."), // ID_BOOST_PEEK_WASTE
				new LocalizationRow("Three bubbles are already loaded.", "الفقاعات الثلاث محملة بالفعل."), // ID_BOOST_THREE_BALL_WASTE
				new LocalizationRow("Meet me at level {0}!", "قابلني في المستوى {0}!"), // ID_MEET_AT_LEVEL
				new LocalizationRow("How to Play", "طريقة اللعب"), // ID_HOW_TO_PLAY
				new LocalizationRow("Match three bubbles of a color.", "طابق ثلاث فقاعات من لون واحد."), // ID_HOW_TO_PLAY_HELP_1
				new LocalizationRow("Rescue the birds to win.", "أنقذ الطيور لتفوز."), // ID_HOW_TO_PLAY_HELP_2
				new LocalizationRow("Time for a quick game?", "هل حان وقت لعبة سريعة؟"), // ID_NOTI_MSG_7
				new LocalizationRow("Pop some bubbles today!", "فرقع بعض الفقاعات اليوم!"), // ID_NOTI_MSG_8
				new LocalizationRow("{0} Peek added!", "تمت إضافة {0} نظرة!"), // ID_ADDED_PEEK
				new LocalizationRow("{0} Three Bubbles added!", "تمت إضافة {0} ثلاث فقاعات!"), // ID_ADDED_THREE_BUBBLE
				new LocalizationRow("", ""), // ID_ADDED_SPIN
				new LocalizationRow("Pop {0} yellow bubbles", "فرقع {0} فقاعة صفراء"), // ID_QUEST_POP_YELLOW_BUBBLE
				new LocalizationRow("Pop {0} pink bubbles", "فرقع {0} فقاعة وردية"), // ID_QUEST_POP_PINK_BUBBLE
				new LocalizationRow("Pop {0} green bubbles", "فرقع {0} فقاعة خضراء"), // ID_QUEST_POP_GREEN_BUBBLE
				new LocalizationRow("Use", "استخدم"), // ID_USE
				new LocalizationRow("Boost", "معزز"), // ID_BOOST
				new LocalizationRow("Defeat", "اهزم"), // ID_KILL
				new LocalizationRow("Collect", "اجمع"), // ID_COLLECT
				new LocalizationRow("stars", "نجوم"), // ID_STARS
				new LocalizationRow("Ends in", "ينتهي خلال"), // ID_ENDING_IN
				new LocalizationRow("Next in", "التالي خلال"), // ID_NEXT_IN
				new LocalizationRow("", ""), // ID_NO_CHARGE
				new LocalizationRow("Double Score", "نقاط مضاعفة"), // ID_DOUBLE_SCORE
				new LocalizationRow("Double score is already on.", "النقاط المضاعفة مفعلة بالفعل."), // ID_BOOST_DOUBLE_SCORE_WASTE
				new LocalizationRow("Your lives are full.", "حياتك ممتلئة."), // ID_LIFE_FULL
				new LocalizationRow("Your lives are full. Come and play!", "حياتك ممتلئة. تعال والعب!"), // ID_LIFE_FULL_NOTIFICATION
				new LocalizationRow("", ""), // ID_NOTIFY
				new LocalizationRow("Mini Boss", "الزعيم الصغير"), // ID_MINI_BOSS
				new LocalizationRow("Dragon Boss", "زعيم التنانين"), // ID_DRAGON_BOSS
				new LocalizationRow("", ""), // ID_DAYS
				new LocalizationRow("", ""), // ID_HOURS
				new LocalizationRow("", ""), // ID_INFINITE_LIFE
				new LocalizationRow("", ""), // ID_INFINITE_LIFE_NOTIF_TITLE
				new LocalizationRow("", ""), // ID_INFINITE_LIFE_NOTIF_DESC
				new LocalizationRow("", ""), // ID_HOT
				new LocalizationRow("Treasure", "كنز"), // ID_TREASURE
				new LocalizationRow("Next gift in {0}", "الهدية التالية خلال {0}"), // ID_NEXT_GIFT_IN
				new LocalizationRow("", ""), // ID_HOW_TO_PLAY_HELP_3
				new LocalizationRow("", ""), // ID_HOW_TO_PLAY_HELP_4
				new LocalizationRow("Try me!", "جربني!"), // ID_TRY_ME
				new LocalizationRow("Pip", "بيب"), // ID_PLY_CHARACTER1
				new LocalizationRow("Lulu", "لولو"), // ID_PLY_CHARACTER5
				new LocalizationRow("Kiki", "كيكي"), // ID_PLY_CHARACTER3
				new LocalizationRow("Tom", "توم"), // ID_PLY_CHARACTER4
				new LocalizationRow("Bo", "بو"), // ID_PLY_CHARACTER2
				new LocalizationRow("Max", "ماكس"), // ID_PLY_CHARACTER6
				new LocalizationRow("Zed", "زيد"), // ID_PLY_CHARACTER7
				new LocalizationRow("", ""), // ID_MOBBY
				new LocalizationRow("", ""), // ID_BIRDY_BLUE
				new LocalizationRow("", ""), // ID_BIRDY_BLUE_DRAWING
				new LocalizationRow("", ""), // ID_BIRDY_RED
				new LocalizationRow("", ""), // ID_BIRDY_YELLOW
				new LocalizationRow("", ""), // ID_BIRDY_GREEN
				new LocalizationRow("Middle Minion", "التابع الأوسط"), // ID_MINION2
				new LocalizationRow("Little Minion", "التابع الصغير"), // ID_MINION1
				new LocalizationRow("Blue Birdy", "الطائر الأزرق"), // ID_BIRDY_BLUE_ANI
				new LocalizationRow("Red Birdy", "الطائر الأحمر"), // ID_BIRDY_RED_ANI
				new LocalizationRow("Green Birdy", "الطائر الأخضر"), // ID_BIRDY_GREEN_ANI
				new LocalizationRow("You will lose a life.", "ستخسر حياة."), // ID_LEVEL_QUIT_DESC
				new LocalizationRow("Quit level?", "الخروج من المستوى؟"), // ID_LEVEL_QUIT_TITLE
				new LocalizationRow("", ""), // ID_COLLECT_GIFT
				new LocalizationRow("", ""), // ID_QUEST_HELP_DESC
				new LocalizationRow("", ""), // ID_RESTART
				new LocalizationRow("", ""), // ID_EXIT
				new LocalizationRow("", ""), // ID_5_LIFES
				new LocalizationRow("Spin now!", "أدر الآن!"), // ID_SPIN_NOW
				new LocalizationRow("You are out of lives.", "نفدت حياتك."), // ID_OUT_OF_LIVES
				new LocalizationRow("", ""), // ID_JACKPOT
				new LocalizationRow("", ""), // ID_HIGH_SCORE
				new LocalizationRow("Full lives in", "الحياة ممتلئة خلال"), // ID_TIME_TO_FULL
				new LocalizationRow("", ""), // ID_SWAP_HEADER
				new LocalizationRow("", ""), // ID_GOAL
				new LocalizationRow("", ""), // ID_WELCOME_PACK_BOOSTERS
				new LocalizationRow("", ""), // ID_WELCOME_PACK_INFINITE_DESC
				new LocalizationRow("", ""), // ID_RATE_US_TITLE
				new LocalizationRow("", ""), // ID_CHOOSE_BOOSTER
				new LocalizationRow("Unlocks at level", "يُفتح في المستوى"), // ID_UNLOCK_TEXT
				new LocalizationRow("", ""), // ID_REMOVE_ADS_STORE
				new LocalizationRow("", ""), // ID_REMOVE_ADS
				new LocalizationRow("", ""), // ID_WELCOME_PACK_INFINITE_DESC_1
				new LocalizationRow("", ""), // ID_SPECIAL_DEAL
				new LocalizationRow("", ""), // ID_REWARD_VIDEO
				new LocalizationRow("", ""), // ID_REWARD_VIDEO_DESCRIPTION_NEW
				new LocalizationRow("", ""), // ID_FREE_GIFT
				new LocalizationRow("The gem sale is on now.", "تخفيضات الجواهر بدأت الآن."), // ID_SALE_NOTIF_DESC_1
				new LocalizationRow("Extra gems for a short time.", "جواهر إضافية لفترة قصيرة."), // ID_SALE_NOTIF_DESC_2
				new LocalizationRow("", ""), // ID_BONUS
				new LocalizationRow("", ""), // ID_FREE_GIFT_TITLE
				new LocalizationRow("Plus {0} Balls", "زائد {0} كرات"), // ID_PLUS_BALLS
				new LocalizationRow("Fireball", "كرة النار"), // ID_FIREBALL
				new LocalizationRow("A fireball is already loaded.", "كرة النار محملة بالفعل."), // ID_FIREBALL_WASTE
				new LocalizationRow("Plus {0} balls awarded!", "تم منح {0} كرات إضافية!"), // ID_PLUS_BALLS_AWARDED
				new LocalizationRow("{0} Fireball added!", "تمت إضافة {0} كرة نار!"), // ID_ADDED_FIREBALL
				new LocalizationRow("", ""), // ID_COLLECT_SPINWHEEL
				new LocalizationRow("", ""), // ID_FBCONNECT_COIN
				new LocalizationRow("", ""), // ID_FBCONNECT_LIFE
				new LocalizationRow("", ""), // ID_FBCONNECT_BACKUP
				new LocalizationRow("", ""), // ID_FBCONNECT_FRIENDS
				new LocalizationRow("", ""), // ID_FBCONNECT_POST
				new LocalizationRow("Free spin ready", "الدورة المجانية جاهزة"), // ID_SPIN_WHEEL_READY
				new LocalizationRow("Your free spin is ready!", "دورتك المجانية جاهزة!"), // ID_SPIN_WHEEL_NOTIFICATION
				new LocalizationRow("Can you beat my score?", "هل يمكنك التفوق على نقاطي؟"), // ID_SHARE_TEXT_2
				new LocalizationRow("The birds need us. Play now!", "الطيور تحتاجنا. العب الآن!"), // ID_SHARE_TEXT_3
				new LocalizationRow("My new favourite bubble game!", "لعبة الفقاعات المفضلة لدي!"), // ID_SHARE_TEXT_4
				new LocalizationRow("Pop, match and rescue with me!", "فرقع وطابق وأنقذ معي!"), // ID_SHARE_TEXT_5
				new LocalizationRow("", ""), // ID_SHARE_TEXT_6
				new LocalizationRow("Enjoying the game? Rate us!", "هل تستمتع باللعبة؟ قيّمنا!"), // ID_RATE_TEXT_1
				new LocalizationRow("Your stars help us grow.", "نجومك تساعدنا على النمو."), // ID_RATE_TEXT_2
				new LocalizationRow("Tell us what you think.", "أخبرنا برأيك."), // ID_RATE_TEXT_3
				new LocalizationRow("", ""), // ID_INVITE_FRIENDS_TEXT_4
				new LocalizationRow("", ""), // ID_SHARE_WITHOUT_PHOTO_ALWAYS
				new LocalizationRow("Back", "رجوع"), // ID_BACK
				new LocalizationRow("Quit game?", "الخروج من اللعبة؟"), // ID_QUIT_GAME
				new LocalizationRow("Power-ups", "التعزيزات"), // ID_POWERUPS
				new LocalizationRow("Free game", "لعبة مجانية"), // ID_FREE_GAME
				new LocalizationRow("", ""), // ID_TUTORIAL_REBOUND_DESCRIPTION
				new LocalizationRow("Thunder Bubble", "فقاعة الرعد"), // ID_THUNDER_BUBBLE_NAME
				new LocalizationRow("Black Stone", "الحجر الأسود"), // ID_BLACK_STONE_NAME
				new LocalizationRow("Frost Bubble", "فقاعة الصقيع"), // ID_FROST_BUBBLE_NAME
				new LocalizationRow("Star Bubble", "فقاعة النجمة"), // ID_STAR_BUBBLE_NAME
				new LocalizationRow("Skeleton Bubble", "فقاعة الهيكل العظمي"), // ID_SKELETON_BUBBLE_NAME
				new LocalizationRow("Stone Bubble", "فقاعة الحجر"), // ID_STONE_BUBBLE_NAME
				new LocalizationRow("Mushroom", "الفطر"), // ID_MUSHROOM_NAME
				new LocalizationRow("Smiley Bubble", "الفقاعة المبتسمة"), // ID_SMILEY_BUBBLE_NAME
				new LocalizationRow("", ""), // ID_FACEBOOK_CONNECT
				new LocalizationRow("Splash", "رذاذ"), // ID_SPLASH
				new LocalizationRow("Paints the bubbles around it.", "يلون الفقاعات من حوله."), // ID_SPLASH_DETAILS
				new LocalizationRow("", ""), // ID_LOADING
				new LocalizationRow("", ""), // ID_RANKS
				new LocalizationRow("", ""), // ID_ACHIEVE
				new LocalizationRow("", ""), // ID_NOTIFICATIONS
				new LocalizationRow("", ""), // ID_ANIMALS
				new LocalizationRow("", ""), // ID_BIRDS
				new LocalizationRow("", ""), // ID_SHOW_AD
				new LocalizationRow("Lives full", "الحياة ممتلئة"), // ID_FULL_LIFE
				new LocalizationRow("Stars earned", "النجوم المكتسبة"), // ID_EARNED_STARS
				new LocalizationRow("You have earned {0} stars.", "لقد ربحت {0} نجمة."), // ID_EARNED_STARS_TEXT
				new LocalizationRow("Play more levels for more stars.", "العب مستويات أكثر لنجوم أكثر."), // ID_EARNED_STARS_TEXT_NEW
				new LocalizationRow("Bubbles", "الفقاعات"), // ID_BUBBLES
				new LocalizationRow("", ""), // ID_FB_TEXT
				new LocalizationRow("", ""), // ID_BALLS
				new LocalizationRow("", ""), // ID_EXTRA_MOVES
				new LocalizationRow("", ""), // ID_RESTORE
				new LocalizationRow("", ""), // ID_WIN_TEXT
				new LocalizationRow("", ""), // ID_FAIL_TEXT
				new LocalizationRow("Come rescue birds with me!", "تعال وأنقذ الطيور معي!"), // ID_SHARE_TEXT
				new LocalizationRow("", ""), // ID_RATE_TEXT
				new LocalizationRow("", ""), // ID_FB_INVITE_TEXT
				new LocalizationRow("", ""), // ID_REMOVE_ADS_FOREVER
				new LocalizationRow("", ""), // ID_ADDED_BALLS
				new LocalizationRow("", ""), // ID_NO_ADS
				new LocalizationRow("", ""), // ID_LATER
				new LocalizationRow("{0} Bomb added!", "تمت إضافة {0} قنبلة!"), // ID_ADDED_BOMB
				new LocalizationRow("{0} Magic added!", "تمت إضافة {0} سحر!"), // ID_ADDED_MAGIC
				new LocalizationRow("", ""), // ID_SHOW
				new LocalizationRow("Record", "تسجيل"), // ID_RECORD
				new LocalizationRow("Start", "ابدأ"), // ID_START
				new LocalizationRow("Stop", "توقف"), // ID_STOP
				new LocalizationRow("Stop recording?", "إيقاف التسجيل؟"), // ID_RECORDING_ON
				new LocalizationRow("Start recording?", "بدء التسجيل؟"), // ID_RECORDING_OFF
				new LocalizationRow("", ""), // ID_FOR_REVIEW
				new LocalizationRow("", ""), // ID_SHARE_VIDEO
				new LocalizationRow("", ""), // ID_THEME
				new LocalizationRow("", ""), // ID_SMILING
				new LocalizationRow("", ""), // ID_SLEEPY
				new LocalizationRow("", ""), // ID_YOUNG
				new LocalizationRow("", ""), // ID_PINK
				new LocalizationRow("", ""), // ID_MONKEY
				new LocalizationRow("", ""), // ID_PRINCESS
				new LocalizationRow("", ""), // ID_ROCKSTAR
				new LocalizationRow("", ""), // ID_TRAVELLER
				new LocalizationRow("", ""), // ID_KING
				new LocalizationRow("", ""), // ID_LOCKED
				new LocalizationRow("", ""), // ID_KITTY
				new LocalizationRow("Bubble Bird", "طائر الفقاعات"), // ID_BUBBLE_BIRD
				new LocalizationRow("", ""), // ID_REDEEM
				new LocalizationRow("", ""), // ID_BABY_BUNNY
				new LocalizationRow("", ""), // ID_BABY_SQUIRREL
				new LocalizationRow("", ""), // ID_BUNNY
				new LocalizationRow("", ""), // ID_BOO_TEXT
				new LocalizationRow("I beat you at level {0}!", "لقد تفوقت عليك في المستوى {0}!"), // ID_BOO_LEVEL_TEXT
				new LocalizationRow("", ""), // ID_CHASING_TEXT
				new LocalizationRow("I am coming for you at level {0}!", "أنا قادم إليك في المستوى {0}!"), // ID_CHASING_LEVEL_TEXT
				new LocalizationRow("Invite your friends to play!", "ادعُ أصدقاءك للعب!"), // ID_FB_INVITE_DIALOG
				new LocalizationRow("", ""), // ID_FB_INVITE_DIALOG_DESC
				new LocalizationRow("", ""), // ID_LEADER
				new LocalizationRow("", ""), // ID_LIFE
				new LocalizationRow("", ""), // ID_PIRATE
				new LocalizationRow("", ""), // ID_NINJA
				new LocalizationRow("", ""), // ID_ZOMBIE
				new LocalizationRow("", ""), // ID_SEDUCTIVE
				new LocalizationRow("", ""), // ID_CUPID
				new LocalizationRow("", ""), // ID_BEE
				new LocalizationRow("", ""), // ID_ELEPHANT
				new LocalizationRow("", ""), // ID_PIGGY
				new LocalizationRow("", ""), // ID_PANDA
				new LocalizationRow("", ""), // ID_SHEEP
				new LocalizationRow("", ""), // ID_TOUCAN
				new LocalizationRow("", ""), // ID_CROW
				new LocalizationRow("", ""), // ID_GUEST
				new LocalizationRow("", ""), // ID_WINNER
				new LocalizationRow("", ""), // ID_FB_REQUEST_JUSTI_1
				new LocalizationRow("", ""), // ID_FB_REQUEST_JUSTI_2
				new LocalizationRow("The invite was not sent.", "لم يتم إرسال الدعوة."), // ID_SOCIAL_REWARD_FB_INVITE_ERROR
				new LocalizationRow("The post was not shared.", "لم تتم مشاركة المنشور."), // ID_SOCIAL_REWARD_FB_POST_ERROR
				new LocalizationRow("", ""), // ID_EARN_REWARDS
				new LocalizationRow("Independence Pack", "حزمة الاستقلال"), // ID_INDEPENDENCE_PACK
				new LocalizationRow("Gems and boosters to celebrate.", "جواهر ومعززات للاحتفال."), // ID_INDEPENDENCE_PACK_DESC
				new LocalizationRow("", ""), // ID_LUCKY_WHEEL
				new LocalizationRow("", ""), // ID_MOST_POPULAR
				new LocalizationRow("", ""), // ID_BEST_VALUE
				new LocalizationRow("", ""), // ID_MESSAGES
				new LocalizationRow("Sent you a life", "أرسل لك حياة"), // ID_SENT_LIFE
				new LocalizationRow("Sent you gems", "أرسل لك جواهر"), // ID_SENT_GEMS
				new LocalizationRow("Needs a life", "يحتاج حياة"), // ID_NEED_LIFE
				new LocalizationRow("Needs gems", "يحتاج جواهر"), // ID_NEED_GEMS
				new LocalizationRow("", ""), // ID_FB_SEND_LIFE_TITLE
				new LocalizationRow("", ""), // ID_FB_SEND_LIFE_DESC
				new LocalizationRow("", ""), // ID_FB_SEND_GEMS_TITLE
				new LocalizationRow("", ""), // ID_FB_SEND_GEMS_DESC
				new LocalizationRow("", ""), // ID_FB_ASK_LIFE_TITLE
				new LocalizationRow("", ""), // ID_FB_ASK_LIFE_DESC
				new LocalizationRow("", ""), // ID_FB_ASK_GEMS_TITLE
				new LocalizationRow("", ""), // ID_FB_ASK_GEMS_DESC
				new LocalizationRow("", ""), // ID_ASK_FRIEND
				new LocalizationRow("", ""), // ID_ACCEPT_ALL
				new LocalizationRow("", ""), // ID_SEND_ALL
				new LocalizationRow("", ""), // ID_NO_GIFT_MESSAGE
				new LocalizationRow("", ""), // ID_VICTORY
				new LocalizationRow("", ""), // ID_FANTASTIC
				new LocalizationRow("", ""), // ID_NEXT
				new LocalizationRow("", ""), // ID_YOU_LOSE
				new LocalizationRow("", ""), // ID_BOOSTER_SHOP
				new LocalizationRow("", ""), // ID_MOVES
				new LocalizationRow("", ""), // ID_SWIPE_ON_VEGGIES
				new LocalizationRow("Disconnect", "قطع الاتصال"), // ID_DISCONNECT
				new LocalizationRow("Log out", "تسجيل الخروج"), // ID_LOGOUT
				new LocalizationRow("Log out of Facebook?", "تسجيل الخروج من فيسبوك؟"), // ID_FB_LOGOUT_WARNING
				new LocalizationRow("", ""), // ID_PARROT
				new LocalizationRow("", ""), // ID_BOOST_NOT_APPLICABLE
				new LocalizationRow("", ""), // ID_STARFALL
				new LocalizationRow("", ""), // ID_STARFALL_DESCRIPTION
				new LocalizationRow("", ""), // ID_DRAGON_PUMPKIN_BIRD
				new LocalizationRow("", ""), // ID_WITCH
				new LocalizationRow("", ""), // ID_GHOST
				new LocalizationRow("", ""), // ID_DRAGON_BIRD
				new LocalizationRow("Dragon", "تنين"), // ID_DRAGON
				new LocalizationRow("", ""), // ID_DRAGON_LEVEL_HELP
				new LocalizationRow("", ""), // ID_NEW_DRAGON
				new LocalizationRow("Pop it for extra points.", "افقعها لتحصل على نقاط إضافية."), // ID_SMILEY_BUBBLE
				new LocalizationRow("", ""), // ID_QUEST
				new LocalizationRow("Rescue", "أنقذ"), // ID_RESCUE
				new LocalizationRow("The purchase didn't go through.", "لم تتم عملية الشراء."), // ID_PURCHASE_FAILED
				new LocalizationRow("", ""), // ID_RESCUE_BIRDS
				new LocalizationRow("Storage access lets the game keep its pictures.", "الوصول إلى التخزين يتيح للعبة حفظ صورها."), // ID_ANDROID_EXT_STORAGE_JUSTI_CACHE
				new LocalizationRow("Storage access saves downloads and data.", "الوصول إلى التخزين يوفر التنزيلات والبيانات."), // ID_ANDROID_EXT_STORAGE_JUSTI_INTERNET
				new LocalizationRow("Every point counts twice.", "كل نقطة تحسب مرتين."), // ID_DOUBLE_SCORE_DETAILS
				new LocalizationRow("", ""), // ID_NO_BACKUP_FB_CONNECT
				new LocalizationRow("", ""), // ID_BACKUP_PROGRESS
				new LocalizationRow("", ""), // ID_ADD
				new LocalizationRow("", ""), // ID_BUBBLIFIC
				new LocalizationRow("", ""), // ID_GENIUS
				new LocalizationRow("", ""), // ID_SUPERHERO
				new LocalizationRow("", ""), // ID_SHARE_FOOTER_1
				new LocalizationRow("", ""), // ID_SHARE_FOOTER_2
				new LocalizationRow("", ""), // ID_TAP_TO_SWAP
				new LocalizationRow("", ""), // ID_GENIE
				new LocalizationRow("", ""), // ID_PANTHER
				new LocalizationRow("Painter Birdy", "الطائر الرسام"), // ID_BIRDY_BLUE_DRAWING_ANI
				new LocalizationRow("", ""), // ID_BIRDY_YELLOW_ANI
				new LocalizationRow("", ""), // ID_NEWAPP_3
				new LocalizationRow("Free the baby birds.", "حرر الطيور الصغيرة."), // ID_HOW_TO_PLAY_BABY_BIRDS_FLY_1
				new LocalizationRow("Rescue them all to win.", "أنقذها كلها لتفوز."), // ID_HOW_TO_PLAY_BABY_BIRDS_FLY_2
				new LocalizationRow("Animals wander the map.", "الحيوانات تتجول في الخريطة."), // ID_HOW_TO_PLAY_ANIMAL_1
				new LocalizationRow("Tap them for a surprise.", "انقر عليها لمفاجأة."), // ID_HOW_TO_PLAY_ANIMAL_2
				new LocalizationRow("Birds fly over the map.", "الطيور تحلق فوق الخريطة."), // ID_HOW_TO_PLAY_ANIMAL_BIRD_1
				new LocalizationRow("Watch them as you travel.", "شاهدها أثناء رحلتك."), // ID_HOW_TO_PLAY_ANIMAL_BIRD_2
				new LocalizationRow("Hit the dragon with bubbles.", "اضرب التنين بالفقاعات."), // ID_HOW_TO_PLAY_DRAGON_1
				new LocalizationRow("Defeat it to win.", "اهزمه لتفوز."), // ID_HOW_TO_PLAY_DRAGON_2
				new LocalizationRow("", ""), // ID_CONTINUE
				new LocalizationRow("Animals", "الحيوانات"), // ID_SPY
				new LocalizationRow("", ""), // ID_ENABLE_ADS_TITLE
				new LocalizationRow("", ""), // ID_ENABLE_ADS_DESCRIPTION
				new LocalizationRow("", ""), // ID_FULL_LIFE_SET
				new LocalizationRow("Lives", "أرواح"), // ID_LIVES
				new LocalizationRow("", ""), // ID_WELCOME_PACK_LIVES
				new LocalizationRow("", ""), // ID_GET
				new LocalizationRow("Boosters", "المعززات"), // ID_BOOSTER_TITLE
				new LocalizationRow("", ""), // ID_QUEST_WIN
				new LocalizationRow("", ""), // ID_REMOVE_ADS_PACK
				new LocalizationRow("pink birds", "الطيور الوردية"), // ID_RESCUE_PINK
				new LocalizationRow("green birds", "الطيور الخضراء"), // ID_RESCUE_GREEN
				new LocalizationRow("purple birds", "الطيور البنفسجية"), // ID_RESCUE_PURPLE
				new LocalizationRow("blue birds", "الطيور الزرقاء"), // ID_RESCUE_BLUE
				new LocalizationRow("red birds", "الطيور الحمراء"), // ID_RESCUE_RED
				new LocalizationRow("yellow birds", "الطيور الصفراء"), // ID_RESCUE_YELLOW
				new LocalizationRow("fighter birds", "الطيور المقاتلة"), // ID_RESCUE_ATTACK_ONE
				new LocalizationRow("brave birds", "الطيور الشجاعة"), // ID_RESCUE_ATTACK_TWO
				new LocalizationRow("", ""), // ID_REWARD_VIDEO_DESCRIPTION
				new LocalizationRow("", ""), // ID_REWARD_VIDEO_NOTIFICATION
				new LocalizationRow("Adds {0} balls to your shots.", "يضيف {0} كرات إلى رمياتك."), // ID_PLUS_BALLS_DETAILS
				new LocalizationRow("Extra balls are already added.", "الكرات الإضافية مضافة بالفعل."), // ID_PLUS_BALLS_WASTE
				new LocalizationRow("Burns through every bubble in its path.", "تحرق كل فقاعة في طريقها."), // ID_FIREBALL_DETAILS
				new LocalizationRow("Snake", "ثعبان"), // ID_SNAKE
				new LocalizationRow("Winds through the bubbles.", "يلتف عبر الفقاعات."), // ID_SNAKE_DETAILS
				new LocalizationRow("A snake is already loaded.", "الثعبان محمل بالفعل."), // ID_SNAKE_WASTE
				new LocalizationRow("{0} Snake added!", "تمت إضافة {0} ثعبان!"), // ID_ADDED_SNAKE
				new LocalizationRow("{0} Plus {1} Balls added!", "تمت إضافة {0} من زائد {1} كرات!"), // ID_ADDED_PLUS_BALLS
				new LocalizationRow("Allow", "سماح"), // ID_GRANT
				new LocalizationRow("", ""), // ID_SHARE_TEXT_ONLY
				new LocalizationRow("Deny", "رفض"), // ID_DENY
				new LocalizationRow("", ""), // ID_ANDROID_EXT_STORAGE_JUSTI_PHOTO_DETAILED
				new LocalizationRow("", ""), // ID_GRANT_PHOTO_ACCESS
				new LocalizationRow("", ""), // ID_SHARE_WITHOUT_PHOTO
				new LocalizationRow("", ""), // ID_IMPROVE_GAME_PERFORMANCE
				new LocalizationRow("", ""), // ID_ANDROID_EXT_STORAGE_JUSTI_PHOTO_DETAILED_DECLINED_FOREVER
				new LocalizationRow("", ""), // ID_OPEN_APP_SETTING
				new LocalizationRow("I am popping bubbles. Join me!", "أنا أفرقع الفقاعات. انضم إلي!"), // ID_SHARE_TEXT_1
				new LocalizationRow("", ""), // ID_SHARE_TEXT_7
				new LocalizationRow("", ""), // ID_SHARE_TEXT_8
				new LocalizationRow("", ""), // ID_SHARE_TEXT_9
				new LocalizationRow("", ""), // ID_SHARE_TEXT_10
				new LocalizationRow("", ""), // ID_SHARE_TEXT_11
				new LocalizationRow("", ""), // ID_SHARE_TEXT_12
				new LocalizationRow("", ""), // ID_SHARE_TEXT_13
				new LocalizationRow("", ""), // ID_SHARE_TEXT_14
				new LocalizationRow("", ""), // ID_SHARE_TEXT_15
				new LocalizationRow("A quick rating makes our day.", "تقييم سريع يسعدنا."), // ID_RATE_TEXT_4
				new LocalizationRow("Do you like rescuing birds?", "هل تحب إنقاذ الطيور؟"), // ID_RATE_TEXT_5
				new LocalizationRow("Rate us and get gems!", "قيّمنا واحصل على جواهر!"), // ID_RATE_TEXT_6
				new LocalizationRow("Thanks for playing! Rate us?", "شكرًا للعب! هل تقيّمنا؟"), // ID_RATE_TEXT_7
				new LocalizationRow("", ""), // ID_INVITE_FRIENDS_TEXT_1
				new LocalizationRow("", ""), // ID_INVITE_FRIENDS_TEXT_2
				new LocalizationRow("", ""), // ID_INVITE_FRIENDS_TEXT_3
				new LocalizationRow("", ""), // ID_INVITE_FRIENDS_TEXT_5
				new LocalizationRow("", ""), // ID_INVITE_FRIENDS_TEXT_6
				new LocalizationRow("", ""), // ID_INVITE_FRIENDS_TEXT_7
				new LocalizationRow("The birds need your help.", "الطيور تحتاج مساعدتك."), // ID_NOTI_MSG_9
				new LocalizationRow("We have not seen you in a while.", "لم نرك منذ مدة."), // ID_NOTI_MSG_10
				new LocalizationRow("Unlock at level {0}", "يُفتح في المستوى {0}"), // ID_WORLD_UNLOCK
				new LocalizationRow("", ""), // ID_SWAP_TITLE
				new LocalizationRow("", ""), // ID_NEXT_LIFE
				new LocalizationRow("", ""), // ID_YOU_WIN
				new LocalizationRow("", ""), // ID_LOSE
				new LocalizationRow("", ""), // ID_WATCH_INTRO
				new LocalizationRow("Splash is already loaded.", "الرذاذ محمل بالفعل."), // ID_SPLASH_WASTE
				new LocalizationRow("", ""), // ID_SPLASH_AWARDED
				new LocalizationRow("{0} Splash added!", "تمت إضافة {0} رذاذ!"), // ID_SPLASH_ADDED
				new LocalizationRow("", ""), // ID_SPLASH_HELP1
				new LocalizationRow("", ""), // ID_SPLASH_HELP2
				new LocalizationRow("", ""), // ID_TUTORIAL_REBOUND_TITLE
				new LocalizationRow("", ""), // ID_QUIT_LEVEL
				new LocalizationRow("", ""), // ID_HOW_TO_PLAY_TUTORIAL1
				new LocalizationRow("", ""), // ID_HOW_TO_PLAY_TUTORIAL2
				new LocalizationRow("", ""), // ID_HOW_TO_PLAY_TUTORIAL3
				new LocalizationRow("", ""), // ID_HOW_TO_PLAY_TUTORIAL4
				new LocalizationRow("", ""), // ID_HOW_TO_PLAY_TUTORIAL5
				new LocalizationRow("", ""), // ID_HOW_TO_PLAY_TUTORIAL6
				new LocalizationRow("", ""), // ID_HOW_TO_PLAY_TUTORIAL7
				new LocalizationRow("", ""), // ID_HOW_TO_PLAY_TUTORIAL8
				new LocalizationRow("", ""), // ID_HOW_TO_PLAY_TUTORIAL9
				new LocalizationRow("", ""), // ID_HOW_TO_PLAY_TUTORIAL10
				new LocalizationRow("Tip: bounce bubbles off the walls.", "نصيحة: ارتد بالفقاعات عن الجدران."), // ID_TIP_1
				new LocalizationRow("Tip: drop big groups for more points.", "نصيحة: أسقط مجموعات كبيرة لنقاط أكثر."), // ID_TIP_2
				new LocalizationRow("Tip: swap your bubble when stuck.", "نصيحة: بدّل فقاعتك عندما تعلق."), // ID_TIP_3
				new LocalizationRow("Tip: boosters help with hard levels.", "نصيحة: المعززات تساعد في المستويات الصعبة."), // ID_TIP_4
				new LocalizationRow("Tip: save shots for the birds.", "نصيحة: احتفظ برمياتك للطيور."), // ID_TIP_5
				new LocalizationRow("Tip: spin the wheel every day.", "نصيحة: أدر العجلة كل يوم."), // ID_TIP_6
				new LocalizationRow("Tip: play with friends for gifts.", "نصيحة: العب مع الأصدقاء للهدايا."), // ID_TIP_7
				new LocalizationRow("Zapper", "الصاعق"), // ID_ZAPPER
				new LocalizationRow("Clears a whole row.", "يمسح صفًا كاملًا."), // ID_ZAPPER_DETAILS
				new LocalizationRow("", ""), // ID_INGAMEBOOSTER
				new LocalizationRow("", ""), // ID_INGAMEBOOSTER_DETAILS
				new LocalizationRow("", ""), // ID_BOOSTER_HEADER
				new LocalizationRow("", ""), // ID_BOOSTER_DESCRIPTION
				new LocalizationRow("", ""), // ID_BOOSTER_TUTORIAL
				new LocalizationRow("Allow storage access to share your picture.", "اسمح بالوصول إلى التخزين لمشاركة صورتك."), // ID_PERMISSION_REQUEST_SHARE_MESSAGE
				new LocalizationRow("Storage access is off. Turn it on in settings to share.", "الوصول إلى التخزين معطل. فعّله من الإعدادات للمشاركة."), // ID_PERMISSION_REQUEST_SHARE_MESSAGE_2
				new LocalizationRow("Open settings", "فتح الإعدادات"), // ID_OPEN_SETTINGS
				new LocalizationRow("Okay", "موافق"), // ID_OKAY
				new LocalizationRow("Nope", "كلا"), // ID_NOPE
				new LocalizationRow("Cancel", "إلغاء"), // ID_PERMISSION_CANCEL
			};
		}
	}
}
