-- The game's data file: schema read by the queries in src/ and the rows that startup, the menus and the meta game read.
-- Text that the code passes through Localization.Get may be plain English (an unknown key comes back as it is).
PRAGMA user_version = 1;

CREATE TABLE world (id INTEGER NOT NULL PRIMARY KEY, name TEXT, icon TEXT, icon_wide TEXT, icon_boss TEXT, type INTEGER NOT NULL);
INSERT INTO world VALUES
(0, 'Forest', 'icon_world_0', 'icon_world_wide_0', 'icon_world_boss_0', 0),
(1, 'Graveyard', 'icon_world_1', 'icon_world_wide_1', 'icon_world_boss_1', 0),
(999, 'Olympus', 'icon_world_1', 'icon_world_wide_1', 'icon_world_boss_1', 1);

-- type: 0 Normal, 1 Event. branch_0..2: the stages unlocked on a win (below -1: none).
CREATE TABLE stage (id INTEGER NOT NULL, world_id INTEGER NOT NULL, name TEXT, icon TEXT, cost INTEGER NOT NULL, exp INTEGER NOT NULL, coin INTEGER NOT NULL,
	add_reward TEXT, req_level INTEGER NOT NULL, req_char INTEGER NOT NULL, type INTEGER NOT NULL,
	star_1 INTEGER NOT NULL, star_2 INTEGER NOT NULL, star_3 INTEGER NOT NULL, branch_0 INTEGER NOT NULL, branch_1 INTEGER NOT NULL, branch_2 INTEGER NOT NULL);
INSERT INTO stage VALUES
(0, 0, 'The Gate', 'icon_stage_0', 1, 50, 100, '', 0, -1, 0, 1000, 2000, 3000, 1, -2, -2),
(1, 0, 'The Village', 'icon_stage_1', 1, 60, 120, '', 0, -1, 0, 1000, 2000, 3000, 2, -2, -2),
(2, 0, 'The Race', 'icon_stage_2', 1, 70, 140, '', 0, -1, 0, 1000, 2000, 3000, 3, -2, -2),
(3, 1, 'The Lich King', 'icon_stage_3', 2, 100, 200, 'DropBoss', 0, -1, 0, 2000, 4000, 6000, -2, -2, -2);

-- drop_table: {"<zombie id>":"<DropData>"}; random_pos: 'xMin,xMax,yMin,yMax'.
CREATE TABLE stage_data (id INTEGER NOT NULL, world_id INTEGER NOT NULL, type TEXT, win_dialog TEXT, lose_dialog TEXT, win_jingle TEXT, lose_jingle TEXT,
	max_wave INTEGER NOT NULL, npc TEXT, npc_health INTEGER NOT NULL, duration REAL, stages TEXT, random_stage INTEGER NOT NULL,
	day_duration REAL, night_duration REAL, transition_time REAL, start_state TEXT, drop_delay REAL, drop_table TEXT, generic_drop TEXT,
	min_zombies INTEGER NOT NULL, max_zombies INTEGER NOT NULL, wave_interval REAL, spawn_table TEXT, goldy_chance INTEGER NOT NULL, goldy_drop TEXT,
	random_pos TEXT, health REAL, damage REAL, speed REAL, crystal_value INTEGER NOT NULL, boss_id INTEGER NOT NULL);
INSERT INTO stage_data VALUES
(0, 0, 'Normal', 'WinDialog', 'LoseDialog', 'WinJingle', 'LoseJingle', 5, '', 0, 0, 'Forest', 0, 60, 30, 3, 'Day', 0.5, '{"0":"DropZombie","1":"DropZombie"}', '', 2, 6, 8, 'WavesNormal', -1, '', '-8,8,0,0', 1, 1, 1, 0, -1),
(1, 0, 'Defend', 'WinDialog', 'LoseDialog', 'WinJingle', 'LoseJingle', 5, 'Villager', 100, 0, 'Forest', 0, 60, 30, 3, 'Day', 0.5, '{"0":"DropZombie","1":"DropZombie"}', '', 2, 6, 8, 'WavesDefend', -1, '', '-8,8,0,0', 1, 1, 1, 0, -1),
(2, 0, 'TimedAttack', 'WinDialog', 'LoseDialog', 'WinJingle', 'LoseJingle', 0, '', 0, 90, 'Forest', 0, 60, 30, 3, 'Night', 0.5, '{"0":"DropZombie","2":"DropZombie"}', '', 3, 8, 6, 'WavesTimed', -1, '', '-8,8,0,0', 1, 1, 1, 0, -1),
(3, 1, 'Boss', 'WinDialog', 'LoseDialog', 'WinJingle', 'LoseJingle', 0, '', 0, 0, 'Graveyard', 0, 60, 30, 3, 'Night', 0.5, '{"0":"DropZombie","3":"DropBoss"}', '', 2, 5, 10, 'WavesBoss', -1, '', '-8,8,0,0', 1, 1, 1, 15, 3);

CREATE TABLE zombie (id INTEGER NOT NULL PRIMARY KEY, name TEXT, prefab TEXT);
INSERT INTO zombie VALUES
(0, 'Zombie', 'Zombie'),
(1, 'Charger', 'ZombieCharger'),
(2, 'Harpy', 'ZombieHarpy'),
(3, 'Lich King', 'LichKing'),
(4, 'Goldy', 'ZombieGoldy'),
(5, 'Mortar', 'ZombieMortar'),
(6, 'Knight', 'ZombieKnight'),
(7, 'Dryad', 'ZombieDryad'),
(8, 'Riser', 'ZombieRiser');

-- condition: lifetime kills of the zombie before the skin appears; weight: odds among the skins that qualify.
CREATE TABLE zombie_skin (id INTEGER NOT NULL PRIMARY KEY, zombie_id INTEGER NOT NULL, name TEXT, "desc" TEXT, animator TEXT, x REAL, y REAL, scale REAL, icon TEXT, condition INTEGER NOT NULL, weight REAL);
INSERT INTO zombie_skin VALUES
(0, 0, 'Zombie', 'A slow walker that never stops.', 'ZombieAnimator', 0, 0, 1, 'icon_zombie_0', 0, 10),
(1, 0, 'Soldier Zombie', 'It still wears its helmet.', 'ZombieSoldierAnimator', 0, 0, 1, 'icon_zombie_1', 50, 3),
(2, 1, 'Charger', 'Runs at you head first.', 'ZombieChargerAnimator', 0, 0, 1, 'icon_zombie_2', 0, 10),
(3, 2, 'Harpy', 'Strikes from the sky.', 'ZombieHarpyAnimator', 0, 0.5, 1, 'icon_zombie_3', 0, 10),
(4, 3, 'Lich King', 'The lord of the dead.', 'LichKingAnimator', 0, 0, 1.5, 'icon_zombie_4', 0, 10),
(5, 4, 'Goldy', 'Drops gold when it falls.', 'ZombieGoldyAnimator', 0, 0, 1, 'icon_zombie_5', 0, 10),
(6, 5, 'Mortar Zombie', 'It spits goo from afar.', 'ZombieMortarAnimator', 0, 0, 1, 'icon_zombie_6', 0, 10),
(7, 6, 'Knight', 'Its shield turns every blow but one.', 'ZombieKnightAnimator', 0, 0, 1, 'icon_zombie_7', 0, 10),
(8, 7, 'Dryad', 'Its vines burst from the ground.', 'ZombieDryadAnimator', 0, 0, 1, 'icon_zombie_8', 0, 10),
(9, 8, 'Riser', 'It climbs out of the earth.', 'ZombieRiserAnimator', 0, 0, 1, 'icon_zombie_9', 0, 10);

-- Missions; each unlockables row is one instance of a mission (status 0 pending, 1 done).
CREATE TABLE mission (id INTEGER NOT NULL PRIMARY KEY, description TEXT, topic TEXT, goal REAL, only_greater INTEGER NOT NULL, save_progress INTEGER NOT NULL);
INSERT INTO mission VALUES
(0, 'Kill <value> zombies', 'Kill', 100, 0, 1),
(1, 'Jump <value> times', 'Jump', 50, 0, 1),
(2, 'Kill <value> Zombies', 'KillSkin0', 20, 0, 1),
(3, 'Kill <value> Chargers', 'KillSkin2', 20, 0, 1);
CREATE TABLE unlockables (id INTEGER NOT NULL PRIMARY KEY, mission_id INTEGER NOT NULL, progress REAL NOT NULL, status INTEGER NOT NULL);
INSERT INTO unlockables VALUES (0, 0, 0, 0), (1, 1, 0, 0), (2, 2, 0, 0), (3, 3, 0, 0);
INSERT INTO mission VALUES (4, 'Fever <value> times', 'Fever', 3, 0, 1), (5, 'See <value> dawns', 'CycleChangeToDay', 3, 0, 1);
INSERT INTO unlockables VALUES (4, 4, 0, 0), (5, 5, 0, 0);

CREATE TABLE almanac_reward (id INTEGER NOT NULL PRIMARY KEY, skin_id INTEGER NOT NULL, reward INTEGER NOT NULL, unlock_id INTEGER NOT NULL);
INSERT INTO almanac_reward VALUES (0, 0, 5, 2), (1, 2, 5, 3);
CREATE VIEW almanac_reward_with_unlockables AS
	SELECT a.*, u.progress, u.status, m.description AS mission_desc, m.goal
	FROM almanac_reward a JOIN unlockables u ON (u.id = a.unlock_id) JOIN mission m ON (m.id = u.mission_id);

-- The roster. stamina: the most a character holds; level: per level, the experience to complete it, the gems that pays and the score multiplier.
CREATE TABLE character (id INTEGER NOT NULL PRIMARY KEY, name TEXT, store_id TEXT, price INTEGER NOT NULL, stamina INTEGER NOT NULL,
	icon TEXT, icon_wide TEXT, icon_skill TEXT, prefab TEXT, tutorial TEXT, upgrade TEXT);
INSERT INTO character VALUES
(0, 'Leon', 'char_hoplite', 0, 5, 'icon_hoplite', 'icon_wide_hoplite', 'icon_skill_hoplite', 'Hoplite', 'TutorialHoplite', 'UpgradeHoplite'),
(1, 'Ariadne', 'char_archer', 5, 5, 'icon_archer', 'icon_wide_archer', 'icon_skill_archer', 'Archer', 'TutorialArcher', 'UpgradeArcher'),
(2, 'Zoe', 'char_oracle', 10, 5, 'icon_oracle', 'icon_wide_oracle', 'icon_skill_oracle', 'Oracle', 'TutorialOracle', 'UpgradeOracle');

-- unlock_id: the unlockables row whose mission gives the skin (-1: none). A skin with neither price nor mission is the character's own.
CREATE TABLE skin (id INTEGER NOT NULL PRIMARY KEY, char_id INTEGER NOT NULL, name TEXT, store_id TEXT, price INTEGER NOT NULL, unlock_id INTEGER NOT NULL, animator TEXT, effect TEXT);
INSERT INTO skin VALUES
(0, 0, 'Hoplite', 'skin_hoplite', 0, -1, 'HopliteAnimator', ''),
(1, 0, 'Bronze Hoplite', 'skin_hoplite_bronze', 0, 0, 'HopliteBronzeAnimator', 'Bronze'),
(2, 1, 'Huntress', 'skin_archer', 0, -1, 'ArcherAnimator', ''),
(3, 1, 'Moon Huntress', 'skin_archer_moon', 100, -1, 'ArcherMoonAnimator', 'Moon'),
(4, 2, 'Oracle', 'skin_oracle', 0, -1, 'OracleAnimator', ''),
(5, 2, 'Sky Oracle', 'skin_oracle_sky', 0, 1, 'OracleSkyAnimator', 'Sky');
CREATE VIEW skin_with_unlockables AS
	SELECT s.*, u.status, m.description AS mission_desc, m.goal
	FROM skin s LEFT JOIN unlockables u ON (u.id = s.unlock_id) LEFT JOIN mission m ON (m.id = u.mission_id);

CREATE TABLE level (id INTEGER NOT NULL PRIMARY KEY, exp INTEGER NOT NULL, gem INTEGER NOT NULL, multiplier REAL NOT NULL);
INSERT INTO level VALUES
(0, 100, 5, 1.0), (1, 200, 5, 1.1), (2, 350, 5, 1.2), (3, 550, 10, 1.3), (4, 800, 10, 1.4),
(5, 1100, 10, 1.5), (6, 1500, 15, 1.6), (7, 2000, 15, 1.7), (8, 2600, 20, 1.8), (9, 3300, 0, 2.0);

-- Relics: store id 'relic_<id>'; description is the key prefix of the texts per star ('<description>.<star>'); relic the BasicRelic prefix ('<relic><star>').
CREATE TABLE relic (id INTEGER NOT NULL PRIMARY KEY, name TEXT, description TEXT, icon TEXT, relic TEXT);
INSERT INTO relic VALUES
(0, 'Ring of Life', 'relic.LifeOnHit', 'icon_relic_0', 'LifeOnHit'),
(1, 'Venom Fang', 'relic.PoisonOnHit', 'icon_relic_1', 'PoisonOnHit'),
(2, 'Storm Shield', 'relic.StaticField', 'icon_relic_2', 'StaticField'),
(3, 'Golden Laurel', 'relic.ScoreMultiplier', 'icon_relic_3', 'ScoreMultiplier'),
(4, 'Bolt of Zeus', 'relic.ThunderStrike', 'icon_relic_4', 'ThunderStrike'),
(30, 'Helm of Ares', 'relic.Berserker', 'icon_relic_30', 'Berserker');

-- Chests: row position is the chest id; weight_1..5: the odds (%) of each star.
CREATE TABLE chest (id INTEGER NOT NULL PRIMARY KEY, store_id TEXT, name TEXT, "desc" TEXT, icon TEXT, open_chest_effect TEXT, price_type TEXT, price INTEGER NOT NULL,
	weight_1 INTEGER NOT NULL, weight_2 INTEGER NOT NULL, weight_3 INTEGER NOT NULL, weight_4 INTEGER NOT NULL, weight_5 INTEGER NOT NULL);
INSERT INTO chest VALUES
(0, 'chest_normal', 'Normal Chest', 'Holds a relic of one to three stars.', 'icon_chest_normal', 'OpenChestNormal', 'currency_coin', 1000, 70, 25, 5, 0, 0),
(1, 'chest_pandora', 'Pandora Chest', 'Holds a relic of two to four stars.', 'icon_chest_pandora', 'OpenChestPandora', 'currency_gem', 50, 0, 60, 30, 10, 0),
(2, 'chest_titan', 'Titan Chest', 'Holds a relic of three to five stars.', 'icon_chest_titan', 'OpenChestTitan', 'currency_gem', 150, 0, 0, 60, 30, 10);
CREATE TABLE chest_table (chest_id INTEGER NOT NULL, relic_id INTEGER NOT NULL, weight REAL NOT NULL);
INSERT INTO chest_table VALUES
(0, 0, 30), (0, 1, 30), (0, 3, 40),
(1, 0, 20), (1, 1, 20), (1, 2, 30), (1, 3, 30),
(2, 2, 30), (2, 4, 40), (2, 30, 30);

-- Row position is star - 1.
CREATE TABLE fuse_cost (star INTEGER NOT NULL PRIMARY KEY, exp_value INTEGER NOT NULL, exp_req INTEGER NOT NULL, cost INTEGER NOT NULL, cost_promote INTEGER NOT NULL);
INSERT INTO fuse_cost VALUES (1, 10, 30, 100, 0), (2, 20, 60, 200, 0), (3, 40, 120, 400, 0), (4, 80, 240, 800, 0), (5, 160, 480, 1600, 0);

-- The wheel: 0 Zeus, 1 Hades, 2 Poseidon tokens, 3 all three, 4-6 coins, 7-9 gems; weight in %.
CREATE TABLE fortune_reward (id INTEGER NOT NULL PRIMARY KEY, name TEXT, store_id TEXT, icon_scale REAL, icon_offset_x REAL, icon_offset_y REAL, count INTEGER NOT NULL, weight REAL);
INSERT INTO fortune_reward VALUES
(0, 'Token of Zeus', 'blessing_zeus', 1, 0, 0, 1, 10),
(1, 'Token of Hades', 'blessing_hades', 1, 0, 0, 1, 10),
(2, 'Token of Poseidon', 'blessing_poseidon', 1, 0, 0, 1, 10),
(3, 'All three Tokens', 'blessing_all', 1, 0, 0, 1, 5),
(4, '100 Coins', 'currency_coin', 1, 0, 0, 100, 20),
(5, '250 Coins', 'currency_coin', 1, 0, 0, 250, 15),
(6, '500 Coins', 'currency_coin', 1, 0, 0, 500, 10),
(7, '2 Gems', 'currency_gem', 1, 0, 0, 2, 10),
(8, '5 Gems', 'currency_gem', 1, 0, 0, 5, 7),
(9, '10 Gems', 'currency_gem', 1, 0, 0, 10, 3);

-- Rows 0-5: gem packs (value: gems); rows from 6: bundles (value: their bundle_content.bundle_id).
CREATE TABLE shop (id INTEGER NOT NULL PRIMARY KEY, pid TEXT, name TEXT, description TEXT, icon TEXT, value INTEGER NOT NULL, price REAL, price_string TEXT);
INSERT INTO shop VALUES
(0, 'gems_0', 'Pouch of Gems', '<value> gems', 'gem_pack_0', 50, 0.99, '$0.99'),
(1, 'gems_1', 'Bag of Gems', '<value> gems', 'gem_pack_1', 110, 1.99, '$1.99'),
(2, 'gems_2', 'Sack of Gems', '<value> gems', 'gem_pack_2', 300, 4.99, '$4.99'),
(3, 'gems_3', 'Chest of Gems', '<value> gems', 'gem_pack_3', 650, 9.99, '$9.99'),
(4, 'gems_4', 'Vault of Gems', '<value> gems', 'gem_pack_4', 1400, 19.99, '$19.99'),
(5, 'gems_5', 'Treasury of Gems', '<value> gems', 'gem_pack_5', 3800, 49.99, '$49.99'),
(6, 'starter_pack', 'Starter Pack', 'Gems, coins and a relic', '', 0, 2.99, '$2.99'),
(7, 'hero_bundle', 'Hero Bundle', 'Gems and tokens', '', 1, 4.99, '$4.99');
CREATE TABLE bundle_content (bundle_id INTEGER NOT NULL, store_id TEXT, amount INTEGER NOT NULL);
INSERT INTO bundle_content VALUES (0, 'currency_gem', 100), (0, 'currency_coin', 5000), (0, 'relic_3', 3), (1, 'currency_gem', 200), (1, 'blessing_zeus', 3);

CREATE TABLE collectibles (id INTEGER NOT NULL PRIMARY KEY, name TEXT, description TEXT, icon TEXT);
INSERT INTO collectibles VALUES (0, 'Olive Branch', 'Gathered in event quests.', 'icon_collectible_0');
CREATE TABLE tickets (id INTEGER NOT NULL PRIMARY KEY, name TEXT, description TEXT, icon TEXT);
INSERT INTO tickets VALUES (0, 'Price Ticket', 'A ticket from a price code.', 'icon_ticket_0');
