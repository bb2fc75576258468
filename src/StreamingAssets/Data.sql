-- The item database that ships with the game; the host builds Data.db from it.
-- Catalogue: one table per item class, its columns in the order of the class's Values (enums as integers).
CREATE TABLE WeaponItem (Id INTEGER PRIMARY KEY, Name TEXT, Description TEXT, Weight REAL, Price REAL, IconColumn INTEGER, IconRow INTEGER, IconPath TEXT, PickUpPath TEXT, ModelPath TEXT, Count INTEGER, Caliber INTEGER, AmmoCount INTEGER, Accuracy REAL, Comfort REAL, Damage REAL, FireRate REAL, WearType INTEGER, WearState INTEGER, AmmoId INTEGER, CurrentSlot INTEGER);
CREATE TABLE AmmoItem (Id INTEGER PRIMARY KEY, Name TEXT, Description TEXT, Weight REAL, Price REAL, IconColumn INTEGER, IconRow INTEGER, IconPath TEXT, PickUpPath TEXT, Count INTEGER, Caliber INTEGER, WearType INTEGER, WearState INTEGER);
CREATE TABLE ArmorItem (Id INTEGER PRIMARY KEY, Name TEXT, Description TEXT, Weight REAL, Price REAL, IconColumn INTEGER, IconRow INTEGER, IconPath TEXT, PickUpPath TEXT, Count INTEGER, Strength INTEGER, Features TEXT, WearType INTEGER, WearState INTEGER);
CREATE TABLE DrugItem (Id INTEGER PRIMARY KEY, Name TEXT, Description TEXT, Weight REAL, Price REAL, IconColumn INTEGER, IconRow INTEGER, IconPath TEXT, PickUpPath TEXT, Count INTEGER, HealPower TEXT, WearType INTEGER, WearState INTEGER, CurrentSlot INTEGER);
CREATE TABLE EdibleItem (Id INTEGER PRIMARY KEY, Name TEXT, Description TEXT, Weight REAL, Price REAL, IconColumn INTEGER, IconRow INTEGER, IconPath TEXT, PickUpPath TEXT, Count INTEGER, HealPower TEXT, Calories REAL, WearType INTEGER, WearState INTEGER, CurrentSlot INTEGER);
CREATE TABLE FoodItem (Id INTEGER PRIMARY KEY, Name TEXT, Description TEXT, Weight REAL, Price REAL, IconColumn INTEGER, IconRow INTEGER, IconPath TEXT, PickUpPath TEXT, Count INTEGER, HealPower TEXT, Calories REAL, WearType INTEGER, WearState INTEGER, CurrentSlot INTEGER);
CREATE TABLE AquaItem (Id INTEGER PRIMARY KEY, Name TEXT, Description TEXT, Weight REAL, Price REAL, IconColumn INTEGER, IconRow INTEGER, IconPath TEXT, PickUpPath TEXT, Count INTEGER, HealPower TEXT, Calories REAL, WearType INTEGER, WearState INTEGER, CurrentSlot INTEGER);
CREATE TABLE AntiradinItem (Id INTEGER PRIMARY KEY, Name TEXT, Description TEXT, Weight REAL, Price REAL, IconColumn INTEGER, IconRow INTEGER, IconPath TEXT, PickUpPath TEXT, Count INTEGER, Antiradin REAL, WearType INTEGER, WearState INTEGER, CurrentSlot INTEGER);
CREATE TABLE EnergyItem (Id INTEGER PRIMARY KEY, Name TEXT, Description TEXT, Weight REAL, Price REAL, IconColumn INTEGER, IconRow INTEGER, IconPath TEXT, PickUpPath TEXT, Count INTEGER, Energy REAL, WearType INTEGER, WearState INTEGER, CurrentSlot INTEGER);
CREATE TABLE BatteryItem (Id INTEGER PRIMARY KEY, Name TEXT, Description TEXT, Weight REAL, Price REAL, IconColumn INTEGER, IconRow INTEGER, IconPath TEXT, PickUpPath TEXT, Count INTEGER, Capacity REAL, WearType INTEGER, WearState INTEGER, CurrentSlot INTEGER);
CREATE TABLE GarbageItem (Id INTEGER PRIMARY KEY, Name TEXT, Description TEXT, Weight REAL, Price REAL, IconColumn INTEGER, IconRow INTEGER, IconPath TEXT, PickUpPath TEXT, Count INTEGER, WearType INTEGER, WearState INTEGER);
CREATE TABLE SpecialItem (Id INTEGER PRIMARY KEY, Name TEXT, Description TEXT, Weight REAL, Price REAL, IconColumn INTEGER, IconRow INTEGER, IconPath TEXT, PickUpPath TEXT, Count INTEGER, Info TEXT, PrefabPath TEXT, WearType INTEGER, WearState INTEGER);

-- The save: item rows (same columns) and where they are: the player's (WearState 2 inventory, 1 worn),
-- an ItemHolder's (by its SaveKey), lying in a scene. A new game starts with the rows below.
CREATE TABLE SavedWeaponItem (Id INTEGER PRIMARY KEY, Name TEXT, Description TEXT, Weight REAL, Price REAL, IconColumn INTEGER, IconRow INTEGER, IconPath TEXT, PickUpPath TEXT, ModelPath TEXT, Count INTEGER, Caliber INTEGER, AmmoCount INTEGER, Accuracy REAL, Comfort REAL, Damage REAL, FireRate REAL, WearType INTEGER, WearState INTEGER, AmmoId INTEGER, CurrentSlot INTEGER);
CREATE TABLE SavedAmmoItem (Id INTEGER PRIMARY KEY, Name TEXT, Description TEXT, Weight REAL, Price REAL, IconColumn INTEGER, IconRow INTEGER, IconPath TEXT, PickUpPath TEXT, Count INTEGER, Caliber INTEGER, WearType INTEGER, WearState INTEGER);
CREATE TABLE SavedArmorItem (Id INTEGER PRIMARY KEY, Name TEXT, Description TEXT, Weight REAL, Price REAL, IconColumn INTEGER, IconRow INTEGER, IconPath TEXT, PickUpPath TEXT, Count INTEGER, Strength INTEGER, Features TEXT, WearType INTEGER, WearState INTEGER);
CREATE TABLE SavedDrugItem (Id INTEGER PRIMARY KEY, Name TEXT, Description TEXT, Weight REAL, Price REAL, IconColumn INTEGER, IconRow INTEGER, IconPath TEXT, PickUpPath TEXT, Count INTEGER, HealPower TEXT, WearType INTEGER, WearState INTEGER, CurrentSlot INTEGER);
CREATE TABLE SavedEdibleItem (Id INTEGER PRIMARY KEY, Name TEXT, Description TEXT, Weight REAL, Price REAL, IconColumn INTEGER, IconRow INTEGER, IconPath TEXT, PickUpPath TEXT, Count INTEGER, HealPower TEXT, Calories REAL, WearType INTEGER, WearState INTEGER, CurrentSlot INTEGER);
CREATE TABLE SavedFoodItem (Id INTEGER PRIMARY KEY, Name TEXT, Description TEXT, Weight REAL, Price REAL, IconColumn INTEGER, IconRow INTEGER, IconPath TEXT, PickUpPath TEXT, Count INTEGER, HealPower TEXT, Calories REAL, WearType INTEGER, WearState INTEGER, CurrentSlot INTEGER);
CREATE TABLE SavedAquaItem (Id INTEGER PRIMARY KEY, Name TEXT, Description TEXT, Weight REAL, Price REAL, IconColumn INTEGER, IconRow INTEGER, IconPath TEXT, PickUpPath TEXT, Count INTEGER, HealPower TEXT, Calories REAL, WearType INTEGER, WearState INTEGER, CurrentSlot INTEGER);
CREATE TABLE SavedAntiradinItem (Id INTEGER PRIMARY KEY, Name TEXT, Description TEXT, Weight REAL, Price REAL, IconColumn INTEGER, IconRow INTEGER, IconPath TEXT, PickUpPath TEXT, Count INTEGER, Antiradin REAL, WearType INTEGER, WearState INTEGER, CurrentSlot INTEGER);
CREATE TABLE SavedEnergyItem (Id INTEGER PRIMARY KEY, Name TEXT, Description TEXT, Weight REAL, Price REAL, IconColumn INTEGER, IconRow INTEGER, IconPath TEXT, PickUpPath TEXT, Count INTEGER, Energy REAL, WearType INTEGER, WearState INTEGER, CurrentSlot INTEGER);
CREATE TABLE SavedBatteryItem (Id INTEGER PRIMARY KEY, Name TEXT, Description TEXT, Weight REAL, Price REAL, IconColumn INTEGER, IconRow INTEGER, IconPath TEXT, PickUpPath TEXT, Count INTEGER, Capacity REAL, WearType INTEGER, WearState INTEGER, CurrentSlot INTEGER);
CREATE TABLE SavedGarbageItem (Id INTEGER PRIMARY KEY, Name TEXT, Description TEXT, Weight REAL, Price REAL, IconColumn INTEGER, IconRow INTEGER, IconPath TEXT, PickUpPath TEXT, Count INTEGER, WearType INTEGER, WearState INTEGER);
CREATE TABLE SavedSpecialItem (Id INTEGER PRIMARY KEY, Name TEXT, Description TEXT, Weight REAL, Price REAL, IconColumn INTEGER, IconRow INTEGER, IconPath TEXT, PickUpPath TEXT, Count INTEGER, Info TEXT, PrefabPath TEXT, WearType INTEGER, WearState INTEGER);
CREATE TABLE PlayerItem (Id INTEGER PRIMARY KEY, WearState INTEGER, ItemType TEXT, ItemId INTEGER);
CREATE TABLE HolderItem (Id INTEGER PRIMARY KEY, SaveKey TEXT, ItemType TEXT, ItemId INTEGER);
CREATE TABLE PickUp (Id INTEGER PRIMARY KEY, Scene TEXT, X REAL, Y REAL, Z REAL, RX REAL, RY REAL, RZ REAL, RW REAL, ItemType TEXT, ItemId INTEGER);

INSERT INTO WeaponItem VALUES
(1, '<En>AK-74 assault rifle</En><Ru>Автомат АК-74</Ru>', '<En>Automatic rifle, 30 rounds of 5.45x39.</En><Ru>Автоматическая винтовка, 30 патронов 5,45x39.</Ru>', 3.3, 1200.0, 4, 2, 'Icons/AssaultRifle.prefab', 'PickUps/AssaultRifle.prefab', 'Weapons/AssaultRifle.prefab', 1, 6, 30, 70.0, 60.0, 35.0, 10.0, 24, 0, NULL, -1),
(2, '<En>Makarov pistol</En><Ru>Пистолет Макарова</Ru>', '<En>Semi-automatic pistol, 8 rounds of 9x18.</En><Ru>Самозарядный пистолет, 8 патронов 9x18.</Ru>', 0.73, 300.0, 2, 2, 'Icons/Pistol.prefab', 'PickUps/Pistol.prefab', 'Weapons/Pistol.prefab', 1, 2, 8, 60.0, 80.0, 25.0, 10.0, 24, 0, NULL, -1),
(3, '<En>Double-barrelled shotgun</En><Ru>Двуствольное ружьё</Ru>', '<En>Two shells of 12x70 buckshot.</En><Ru>Два патрона 12x70, картечь.</Ru>', 3.2, 600.0, 4, 2, 'Icons/Shotgun.prefab', 'PickUps/Shotgun.prefab', 'Weapons/Shotgun.prefab', 1, 13, 2, 40.0, 50.0, 150.0, 8.0, 24, 0, NULL, -1),
(4, '<En>SVD sniper rifle</En><Ru>Снайперская винтовка СВД</Ru>', '<En>Sniper rifle with a scope, 10 rounds of 7.62x54.</En><Ru>Снайперская винтовка с прицелом, 10 патронов 7,62x54.</Ru>', 4.3, 2500.0, 5, 2, 'Icons/SniperRifle.prefab', 'PickUps/SniperRifle.prefab', 'Weapons/SniperRifle.prefab', 1, 8, 10, 95.0, 40.0, 90.0, 6.0, 24, 0, NULL, -1);

INSERT INTO AmmoItem VALUES
(1, '<En>5.45x39 rounds</En><Ru>Патроны 5,45x39</Ru>', '<En>Rounds for the assault rifle.</En><Ru>Патроны для автомата.</Ru>', 0.011, 2.0, 1, 1, 'Icons/Ammo545x39.prefab', 'PickUps/Ammo545x39.prefab', 30, 6, 0, 0),
(2, '<En>9x18 rounds</En><Ru>Патроны 9x18</Ru>', '<En>Rounds for the pistol.</En><Ru>Патроны для пистолета.</Ru>', 0.01, 1.0, 1, 1, 'Icons/Ammo9x18.prefab', 'PickUps/Ammo9x18.prefab', 16, 2, 0, 0),
(3, '<En>12x70 shells</En><Ru>Патроны 12x70</Ru>', '<En>Buckshot shells for the shotgun.</En><Ru>Картечь для дробовика.</Ru>', 0.05, 3.0, 1, 1, 'Icons/Ammo12x70.prefab', 'PickUps/Ammo12x70.prefab', 10, 13, 0, 0),
(4, '<En>7.62x54 rounds</En><Ru>Патроны 7,62x54</Ru>', '<En>Rounds for the sniper rifle.</En><Ru>Патроны для снайперской винтовки.</Ru>', 0.022, 5.0, 1, 1, 'Icons/Ammo762x54.prefab', 'PickUps/Ammo762x54.prefab', 10, 8, 0, 0);

INSERT INTO ArmorItem VALUES
(1, '<En>Protective suit</En><Ru>Защитный костюм</Ru>', '<En>Keeps out radiation and chemicals; two slots for artefacts.</En><Ru>Защищает от радиации и химии; два слота для артефактов.</Ru>', 5.0, 2000.0, 2, 3, 'Icons/ProtectiveSuit.prefab', 'PickUps/ProtectiveSuit.prefab', 1, 30, '[{"Type":3,"Power":20},{"Type":0,"Power":10},{"Type":5,"Power":2}]', 4, 0),
(2, '<En>Helmet</En><Ru>Шлем</Ru>', '<En>Steel helmet.</En><Ru>Стальной шлем.</Ru>', 1.5, 400.0, 2, 2, 'Icons/Helmet.prefab', 'PickUps/Helmet.prefab', 1, 10, '[{"Type":1,"Power":5}]', 2, 0);

INSERT INTO DrugItem VALUES
(1, '<En>Medkit</En><Ru>Аптечка</Ru>', '<En>Restores 50 health over 5 seconds.</En><Ru>Восстанавливает 50 здоровья за 5 секунд.</Ru>', 0.2, 150.0, 1, 1, 'Icons/Medkit.prefab', 'PickUps/Medkit.prefab', 1, '{hp=50:heal;t=5:time;} Heal(hp):t;', 64, 0, -1),
(2, '<En>Bandage</En><Ru>Бинт</Ru>', '<En>Stops bleeding.</En><Ru>Останавливает кровотечение.</Ru>', 0.05, 50.0, 1, 1, 'Icons/Bandage.prefab', 'PickUps/Bandage.prefab', 1, '{bl=5:bleeding;t=2:time;} RemoveBleeding(bl):t;', 64, 0, -1),
(3, '<En>Activated charcoal</En><Ru>Активированный уголь</Ru>', '<En>Removes poison from the body.</En><Ru>Выводит яд из организма.</Ru>', 0.05, 60.0, 1, 1, 'Icons/Charcoal.prefab', 'PickUps/Charcoal.prefab', 1, '{tx=40:toxicity;t=5:time;} Detoxicate(tx):t;', 64, 0, -1);

INSERT INTO EdibleItem VALUES
(1, '<En>Rusks</En><Ru>Сухари</Ru>', '<En>Dry bread; a little food.</En><Ru>Сухой хлеб; немного еды.</Ru>', 0.1, 10.0, 1, 1, 'Icons/Rusks.prefab', 'PickUps/Rusks.prefab', 1, '{cal=15:food;t=5:time;} AddCalories(cal):t;', 15.0, 64, 0, -1);

INSERT INTO FoodItem VALUES
(1, '<En>Canned meat</En><Ru>Тушёнка</Ru>', '<En>A can of meat.</En><Ru>Банка мясных консервов.</Ru>', 0.35, 40.0, 1, 1, 'Icons/CannedMeat.prefab', 'PickUps/CannedMeat.prefab', 1, '{hp=5:heal;t=5:time;} Heal(hp):t;', 40.0, 64, 0, -1),
(2, '<En>Mushrooms</En><Ru>Грибы</Ru>', '<En>Filling, but poisonous.</En><Ru>Сытные, но ядовитые.</Ru>', 0.2, 15.0, 1, 1, 'Icons/Mushrooms.prefab', 'PickUps/Mushrooms.prefab', 1, '{cal=10:food;tx=40:toxicity;t=5:time;} AddCalories(cal):t; Toxicate(tx):t;', 10.0, 64, 0, -1);

INSERT INTO AquaItem VALUES
(1, '<En>Bottle of water</En><Ru>Бутылка воды</Ru>', '<En>Clean drinking water.</En><Ru>Чистая питьевая вода.</Ru>', 0.5, 20.0, 1, 2, 'Icons/Water.prefab', 'PickUps/Water.prefab', 1, '{}', 50.0, 64, 0, -1);

INSERT INTO AntiradinItem VALUES
(1, '<En>Anti-radiation drug</En><Ru>Антирад</Ru>', '<En>Removes radiation from the body.</En><Ru>Выводит радиацию из организма.</Ru>', 0.05, 120.0, 1, 1, 'Icons/Antirad.prefab', 'PickUps/Antirad.prefab', 1, 50.0, 64, 0, -1);

INSERT INTO EnergyItem VALUES
(1, '<En>Energy drink</En><Ru>Энергетик</Ru>', '<En>Stamina recovers faster for 30 seconds.</En><Ru>Выносливость восстанавливается быстрее 30 секунд.</Ru>', 0.3, 60.0, 1, 2, 'Icons/EnergyDrink.prefab', 'PickUps/EnergyDrink.prefab', 1, 30.0, 64, 0, -1);

INSERT INTO BatteryItem VALUES
(1, '<En>Battery</En><Ru>Батарейка</Ru>', '<En>Recharges the flashlight.</En><Ru>Заряжает фонарик.</Ru>', 0.05, 30.0, 1, 1, 'Icons/Battery.prefab', 'PickUps/Battery.prefab', 1, 100.0, 64, 0, -1);

INSERT INTO GarbageItem VALUES
(1, '<En>Scrap metal</En><Ru>Металлолом</Ru>', '<En>Good for nothing but the workbench.</En><Ru>Годится только для верстака.</Ru>', 0.5, 5.0, 1, 1, 'Icons/ScrapMetal.prefab', 'PickUps/ScrapMetal.prefab', 1, 0, 0),
(2, '<En>Sealed case</En><Ru>Запечатанный кейс</Ru>', '<En>Someone is looking for it. Not for sale.</En><Ru>Его кто-то ищет. Не продаётся.</Ru>', 1.0, 0.0, 1, 1, 'Icons/SealedCase.prefab', 'PickUps/SealedCase.prefab', 1, 0, 0);

INSERT INTO SpecialItem VALUES
(1, '<En>Radiation detector</En><Ru>Детектор радиации</Ru>', '<En>Shows the radiation level around you.</En><Ru>Показывает уровень радиации вокруг.</Ru>', 0.4, 500.0, 1, 2, 'Icons/Detector.prefab', 'PickUps/Detector.prefab', 1, '', 'Special/Detector.prefab', 128, 0),
(2, '<En>Artefact</En><Ru>Артефакт</Ru>', '<En>Heals slowly, but irradiates.</En><Ru>Медленно лечит, но облучает.</Ru>', 0.5, 3000.0, 1, 1, 'Icons/Artefact.prefab', 'PickUps/Artefact.prefab', 1, 'heal=1' || char(10) || 'radiation=1', 'Special/Artefact.prefab', 128, 0);

INSERT INTO SavedWeaponItem VALUES
(1, '<En>AK-74 assault rifle</En><Ru>Автомат АК-74</Ru>', '<En>Automatic rifle, 30 rounds of 5.45x39.</En><Ru>Автоматическая винтовка, 30 патронов 5,45x39.</Ru>', 3.3, 1200.0, 4, 2, 'Icons/AssaultRifle.prefab', 'PickUps/AssaultRifle.prefab', 'Weapons/AssaultRifle.prefab', 1, 6, 30, 70.0, 60.0, 35.0, 10.0, 24, 0, 1, -1),
(2, '<En>Makarov pistol</En><Ru>Пистолет Макарова</Ru>', '<En>Semi-automatic pistol, 8 rounds of 9x18.</En><Ru>Самозарядный пистолет, 8 патронов 9x18.</Ru>', 0.73, 300.0, 2, 2, 'Icons/Pistol.prefab', 'PickUps/Pistol.prefab', 'Weapons/Pistol.prefab', 1, 2, 8, 60.0, 80.0, 25.0, 10.0, 24, 0, 2, -1),
(3, '<En>Double-barrelled shotgun</En><Ru>Двуствольное ружьё</Ru>', '<En>Two shells of 12x70 buckshot.</En><Ru>Два патрона 12x70, картечь.</Ru>', 3.2, 600.0, 4, 2, 'Icons/Shotgun.prefab', 'PickUps/Shotgun.prefab', 'Weapons/Shotgun.prefab', 1, 13, 2, 40.0, 50.0, 150.0, 8.0, 24, 0, 3, -1),
(4, '<En>SVD sniper rifle</En><Ru>Снайперская винтовка СВД</Ru>', '<En>Sniper rifle with a scope, 10 rounds of 7.62x54.</En><Ru>Снайперская винтовка с прицелом, 10 патронов 7,62x54.</Ru>', 4.3, 2500.0, 5, 2, 'Icons/SniperRifle.prefab', 'PickUps/SniperRifle.prefab', 'Weapons/SniperRifle.prefab', 1, 8, 10, 95.0, 40.0, 90.0, 6.0, 24, 0, 4, -1),
(5, '<En>Makarov pistol</En><Ru>Пистолет Макарова</Ru>', '<En>Semi-automatic pistol, 8 rounds of 9x18.</En><Ru>Самозарядный пистолет, 8 патронов 9x18.</Ru>', 0.73, 300.0, 2, 2, 'Icons/Pistol.prefab', 'PickUps/Pistol.prefab', 'Weapons/Pistol.prefab', 1, 2, 8, 60.0, 80.0, 25.0, 10.0, 24, 4, 12, -1);

INSERT INTO SavedAmmoItem VALUES
(1, '<En>5.45x39 rounds</En><Ru>Патроны 5,45x39</Ru>', '<En>Rounds for the assault rifle.</En><Ru>Патроны для автомата.</Ru>', 0.011, 2.0, 1, 1, 'Icons/Ammo545x39.prefab', 'PickUps/Ammo545x39.prefab', 30, 6, 0, 0),
(2, '<En>9x18 rounds</En><Ru>Патроны 9x18</Ru>', '<En>Rounds for the pistol.</En><Ru>Патроны для пистолета.</Ru>', 0.01, 1.0, 1, 1, 'Icons/Ammo9x18.prefab', 'PickUps/Ammo9x18.prefab', 8, 2, 0, 0),
(3, '<En>12x70 shells</En><Ru>Патроны 12x70</Ru>', '<En>Buckshot shells for the shotgun.</En><Ru>Картечь для дробовика.</Ru>', 0.05, 3.0, 1, 1, 'Icons/Ammo12x70.prefab', 'PickUps/Ammo12x70.prefab', 2, 13, 0, 0),
(4, '<En>7.62x54 rounds</En><Ru>Патроны 7,62x54</Ru>', '<En>Rounds for the sniper rifle.</En><Ru>Патроны для снайперской винтовки.</Ru>', 0.022, 5.0, 1, 1, 'Icons/Ammo762x54.prefab', 'PickUps/Ammo762x54.prefab', 10, 8, 0, 0),
(5, '<En>5.45x39 rounds</En><Ru>Патроны 5,45x39</Ru>', '<En>Rounds for the assault rifle.</En><Ru>Патроны для автомата.</Ru>', 0.011, 2.0, 1, 1, 'Icons/Ammo545x39.prefab', 'PickUps/Ammo545x39.prefab', 60, 6, 0, 0),
(6, '<En>9x18 rounds</En><Ru>Патроны 9x18</Ru>', '<En>Rounds for the pistol.</En><Ru>Патроны для пистолета.</Ru>', 0.01, 1.0, 1, 1, 'Icons/Ammo9x18.prefab', 'PickUps/Ammo9x18.prefab', 16, 2, 0, 0),
(7, '<En>12x70 shells</En><Ru>Патроны 12x70</Ru>', '<En>Buckshot shells for the shotgun.</En><Ru>Картечь для дробовика.</Ru>', 0.05, 3.0, 1, 1, 'Icons/Ammo12x70.prefab', 'PickUps/Ammo12x70.prefab', 10, 13, 0, 0),
(8, '<En>7.62x54 rounds</En><Ru>Патроны 7,62x54</Ru>', '<En>Rounds for the sniper rifle.</En><Ru>Патроны для снайперской винтовки.</Ru>', 0.022, 5.0, 1, 1, 'Icons/Ammo762x54.prefab', 'PickUps/Ammo762x54.prefab', 10, 8, 0, 0),
(9, '<En>5.45x39 rounds</En><Ru>Патроны 5,45x39</Ru>', '<En>Rounds for the assault rifle.</En><Ru>Патроны для автомата.</Ru>', 0.011, 2.0, 1, 1, 'Icons/Ammo545x39.prefab', 'PickUps/Ammo545x39.prefab', 30, 6, 0, 0),
(10, '<En>12x70 shells</En><Ru>Патроны 12x70</Ru>', '<En>Buckshot shells for the shotgun.</En><Ru>Картечь для дробовика.</Ru>', 0.05, 3.0, 1, 1, 'Icons/Ammo12x70.prefab', 'PickUps/Ammo12x70.prefab', 10, 13, 0, 3),
(11, '<En>9x18 rounds</En><Ru>Патроны 9x18</Ru>', '<En>Rounds for the pistol.</En><Ru>Патроны для пистолета.</Ru>', 0.01, 1.0, 1, 1, 'Icons/Ammo9x18.prefab', 'PickUps/Ammo9x18.prefab', 32, 2, 0, 4),
(12, '<En>9x18 rounds</En><Ru>Патроны 9x18</Ru>', '<En>Rounds for the pistol.</En><Ru>Патроны для пистолета.</Ru>', 0.01, 1.0, 1, 1, 'Icons/Ammo9x18.prefab', 'PickUps/Ammo9x18.prefab', 0, 2, 0, 4),
(13, '<En>5.45x39 rounds</En><Ru>Патроны 5,45x39</Ru>', '<En>Rounds for the assault rifle.</En><Ru>Патроны для автомата.</Ru>', 0.011, 2.0, 1, 1, 'Icons/Ammo545x39.prefab', 'PickUps/Ammo545x39.prefab', 20, 6, 0, 3),
(14, '<En>5.45x39 rounds</En><Ru>Патроны 5,45x39</Ru>', '<En>Rounds for the assault rifle.</En><Ru>Патроны для автомата.</Ru>', 0.011, 2.0, 1, 1, 'Icons/Ammo545x39.prefab', 'PickUps/Ammo545x39.prefab', 7000, 6, 0, 3),
(15, '<En>5.45x39 rounds</En><Ru>Патроны 5,45x39</Ru>', '<En>Rounds for the assault rifle.</En><Ru>Патроны для автомата.</Ru>', 0.011, 2.0, 1, 1, 'Icons/Ammo545x39.prefab', 'PickUps/Ammo545x39.prefab', 1000, 6, 0, 3);

INSERT INTO SavedArmorItem VALUES
(1, '<En>Protective suit</En><Ru>Защитный костюм</Ru>', '<En>Keeps out radiation and chemicals; two slots for artefacts.</En><Ru>Защищает от радиации и химии; два слота для артефактов.</Ru>', 5.0, 2000.0, 2, 3, 'Icons/ProtectiveSuit.prefab', 'PickUps/ProtectiveSuit.prefab', 1, 30, '[{"Type":3,"Power":20},{"Type":0,"Power":10},{"Type":5,"Power":2}]', 4, 0),
(2, '<En>Helmet</En><Ru>Шлем</Ru>', '<En>Steel helmet.</En><Ru>Стальной шлем.</Ru>', 1.5, 400.0, 2, 2, 'Icons/Helmet.prefab', 'PickUps/Helmet.prefab', 1, 10, '[{"Type":1,"Power":5}]', 2, 0);

INSERT INTO SavedDrugItem VALUES
(1, '<En>Medkit</En><Ru>Аптечка</Ru>', '<En>Restores 50 health over 5 seconds.</En><Ru>Восстанавливает 50 здоровья за 5 секунд.</Ru>', 0.2, 150.0, 1, 1, 'Icons/Medkit.prefab', 'PickUps/Medkit.prefab', 2, '{hp=50:heal;t=5:time;} Heal(hp):t;', 64, 0, -1),
(2, '<En>Bandage</En><Ru>Бинт</Ru>', '<En>Stops bleeding.</En><Ru>Останавливает кровотечение.</Ru>', 0.05, 50.0, 1, 1, 'Icons/Bandage.prefab', 'PickUps/Bandage.prefab', 3, '{bl=5:bleeding;t=2:time;} RemoveBleeding(bl):t;', 64, 0, -1),
(3, '<En>Bandage</En><Ru>Бинт</Ru>', '<En>Stops bleeding.</En><Ru>Останавливает кровотечение.</Ru>', 0.05, 50.0, 1, 1, 'Icons/Bandage.prefab', 'PickUps/Bandage.prefab', 2, '{bl=5:bleeding;t=2:time;} RemoveBleeding(bl):t;', 64, 3, -1),
(4, '<En>Medkit</En><Ru>Аптечка</Ru>', '<En>Restores 50 health over 5 seconds.</En><Ru>Восстанавливает 50 здоровья за 5 секунд.</Ru>', 0.2, 150.0, 1, 1, 'Icons/Medkit.prefab', 'PickUps/Medkit.prefab', 3, '{hp=50:heal;t=5:time;} Heal(hp):t;', 64, 4, -1),
(5, '<En>Bandage</En><Ru>Бинт</Ru>', '<En>Stops bleeding.</En><Ru>Останавливает кровотечение.</Ru>', 0.05, 50.0, 1, 1, 'Icons/Bandage.prefab', 'PickUps/Bandage.prefab', 1, '{bl=5:bleeding;t=2:time;} RemoveBleeding(bl):t;', 64, 3, -1),
(6, '<En>Activated charcoal</En><Ru>Активированный уголь</Ru>', '<En>Removes poison from the body.</En><Ru>Выводит яд из организма.</Ru>', 0.05, 60.0, 1, 1, 'Icons/Charcoal.prefab', 'PickUps/Charcoal.prefab', 3, '{tx=40:toxicity;t=5:time;} Detoxicate(tx):t;', 64, 4, -1);

INSERT INTO SavedEdibleItem VALUES
(1, '<En>Rusks</En><Ru>Сухари</Ru>', '<En>Dry bread; a little food.</En><Ru>Сухой хлеб; немного еды.</Ru>', 0.1, 10.0, 1, 1, 'Icons/Rusks.prefab', 'PickUps/Rusks.prefab', 1, '{cal=15:food;t=5:time;} AddCalories(cal):t;', 15.0, 64, 0, -1);

INSERT INTO SavedFoodItem VALUES
(1, '<En>Canned meat</En><Ru>Тушёнка</Ru>', '<En>A can of meat.</En><Ru>Банка мясных консервов.</Ru>', 0.35, 40.0, 1, 1, 'Icons/CannedMeat.prefab', 'PickUps/CannedMeat.prefab', 2, '{hp=5:heal;t=5:time;} Heal(hp):t;', 40.0, 64, 0, -1),
(2, '<En>Canned meat</En><Ru>Тушёнка</Ru>', '<En>A can of meat.</En><Ru>Банка мясных консервов.</Ru>', 0.35, 40.0, 1, 1, 'Icons/CannedMeat.prefab', 'PickUps/CannedMeat.prefab', 2, '{hp=5:heal;t=5:time;} Heal(hp):t;', 40.0, 64, 3, -1),
(3, '<En>Mushrooms</En><Ru>Грибы</Ru>', '<En>Filling, but poisonous.</En><Ru>Сытные, но ядовитые.</Ru>', 0.2, 15.0, 1, 1, 'Icons/Mushrooms.prefab', 'PickUps/Mushrooms.prefab', 3, '{cal=10:food;tx=40:toxicity;t=5:time;} AddCalories(cal):t; Toxicate(tx):t;', 10.0, 64, 4, -1);

INSERT INTO SavedAquaItem VALUES
(1, '<En>Bottle of water</En><Ru>Бутылка воды</Ru>', '<En>Clean drinking water.</En><Ru>Чистая питьевая вода.</Ru>', 0.5, 20.0, 1, 2, 'Icons/Water.prefab', 'PickUps/Water.prefab', 2, '{}', 50.0, 64, 0, -1),
(2, '<En>Bottle of water</En><Ru>Бутылка воды</Ru>', '<En>Clean drinking water.</En><Ru>Чистая питьевая вода.</Ru>', 0.5, 20.0, 1, 2, 'Icons/Water.prefab', 'PickUps/Water.prefab', 1, '{}', 50.0, 64, 0, -1),
(3, '<En>Bottle of water</En><Ru>Бутылка воды</Ru>', '<En>Clean drinking water.</En><Ru>Чистая питьевая вода.</Ru>', 0.5, 20.0, 1, 2, 'Icons/Water.prefab', 'PickUps/Water.prefab', 5, '{}', 50.0, 64, 4, -1);

INSERT INTO SavedAntiradinItem VALUES
(1, '<En>Anti-radiation drug</En><Ru>Антирад</Ru>', '<En>Removes radiation from the body.</En><Ru>Выводит радиацию из организма.</Ru>', 0.05, 120.0, 1, 1, 'Icons/Antirad.prefab', 'PickUps/Antirad.prefab', 1, 50.0, 64, 0, -1),
(2, '<En>Anti-radiation drug</En><Ru>Антирад</Ru>', '<En>Removes radiation from the body.</En><Ru>Выводит радиацию из организма.</Ru>', 0.05, 120.0, 1, 1, 'Icons/Antirad.prefab', 'PickUps/Antirad.prefab', 2, 50.0, 64, 4, -1);

INSERT INTO SavedEnergyItem VALUES
(1, '<En>Energy drink</En><Ru>Энергетик</Ru>', '<En>Stamina recovers faster for 30 seconds.</En><Ru>Выносливость восстанавливается быстрее 30 секунд.</Ru>', 0.3, 60.0, 1, 2, 'Icons/EnergyDrink.prefab', 'PickUps/EnergyDrink.prefab', 1, 30.0, 64, 0, -1);

INSERT INTO SavedBatteryItem VALUES
(1, '<En>Battery</En><Ru>Батарейка</Ru>', '<En>Recharges the flashlight.</En><Ru>Заряжает фонарик.</Ru>', 0.05, 30.0, 1, 1, 'Icons/Battery.prefab', 'PickUps/Battery.prefab', 2, 100.0, 64, 0, -1),
(2, '<En>Battery</En><Ru>Батарейка</Ru>', '<En>Recharges the flashlight.</En><Ru>Заряжает фонарик.</Ru>', 0.05, 30.0, 1, 1, 'Icons/Battery.prefab', 'PickUps/Battery.prefab', 1, 100.0, 64, 3, -1);

INSERT INTO SavedGarbageItem VALUES
(1, '<En>Scrap metal</En><Ru>Металлолом</Ru>', '<En>Good for nothing but the workbench.</En><Ru>Годится только для верстака.</Ru>', 0.5, 5.0, 1, 1, 'Icons/ScrapMetal.prefab', 'PickUps/ScrapMetal.prefab', 3, 0, 0),
(2, '<En>Scrap metal</En><Ru>Металлолом</Ru>', '<En>Good for nothing but the workbench.</En><Ru>Годится только для верстака.</Ru>', 0.5, 5.0, 1, 1, 'Icons/ScrapMetal.prefab', 'PickUps/ScrapMetal.prefab', 2, 0, 0),
(3, '<En>Sealed case</En><Ru>Запечатанный кейс</Ru>', '<En>Someone is looking for it. Not for sale.</En><Ru>Его кто-то ищет. Не продаётся.</Ru>', 1.0, 0.0, 1, 1, 'Icons/SealedCase.prefab', 'PickUps/SealedCase.prefab', 1, 0, 0);

INSERT INTO SavedSpecialItem VALUES
(1, '<En>Radiation detector</En><Ru>Детектор радиации</Ru>', '<En>Shows the radiation level around you.</En><Ru>Показывает уровень радиации вокруг.</Ru>', 0.4, 500.0, 1, 2, 'Icons/Detector.prefab', 'PickUps/Detector.prefab', 1, '', 'Special/Detector.prefab', 128, 0),
(2, '<En>Artefact</En><Ru>Артефакт</Ru>', '<En>Heals slowly, but irradiates.</En><Ru>Медленно лечит, но облучает.</Ru>', 0.5, 3000.0, 1, 1, 'Icons/Artefact.prefab', 'PickUps/Artefact.prefab', 1, 'heal=1' || char(10) || 'radiation=1', 'Special/Artefact.prefab', 128, 0);

INSERT INTO PickUp (Scene, X, Y, Z, RX, RY, RZ, RW, ItemType, ItemId) VALUES
('Level1', -7.5, 0.5, 4.0, 0.0, 0.0, 0.0, 1.0, 'WeaponItem', 1),
('Level1', -6.0, 0.5, 4.0, 0.0, 0.0, 0.0, 1.0, 'WeaponItem', 2),
('Level1', -4.5, 0.5, 4.0, 0.0, 0.0, 0.0, 1.0, 'WeaponItem', 3),
('Level1', -3.0, 0.5, 4.0, 0.0, 0.0, 0.0, 1.0, 'WeaponItem', 4),
('Level1', -1.5, 0.5, 4.0, 0.0, 0.0, 0.0, 1.0, 'AmmoItem', 5),
('Level1', 0.0, 0.5, 4.0, 0.0, 0.0, 0.0, 1.0, 'AmmoItem', 6),
('Level1', 1.5, 0.5, 4.0, 0.0, 0.0, 0.0, 1.0, 'AmmoItem', 7),
('Level1', 3.0, 0.5, 4.0, 0.0, 0.0, 0.0, 1.0, 'AmmoItem', 8),
('Level1', 4.5, 0.5, 4.0, 0.0, 0.0, 0.0, 1.0, 'ArmorItem', 1),
('Level1', 6.0, 0.5, 4.0, 0.0, 0.0, 0.0, 1.0, 'ArmorItem', 2),
('Level1', 7.5, 0.5, 4.0, 0.0, 0.0, 0.0, 1.0, 'DrugItem', 1),
('Level1', -7.5, 0.5, 6.0, 0.0, 0.0, 0.0, 1.0, 'DrugItem', 2),
('Level1', -6.0, 0.5, 6.0, 0.0, 0.0, 0.0, 1.0, 'EdibleItem', 1),
('Level1', -4.5, 0.5, 6.0, 0.0, 0.0, 0.0, 1.0, 'FoodItem', 1),
('Level1', -3.0, 0.5, 6.0, 0.0, 0.0, 0.0, 1.0, 'AquaItem', 1),
('Level1', -1.5, 0.5, 6.0, 0.0, 0.0, 0.0, 1.0, 'AntiradinItem', 1),
('Level1', 0.0, 0.5, 6.0, 0.0, 0.0, 0.0, 1.0, 'EnergyItem', 1),
('Level1', 1.5, 0.5, 6.0, 0.0, 0.0, 0.0, 1.0, 'BatteryItem', 1),
('Level1', 3.0, 0.5, 6.0, 0.0, 0.0, 0.0, 1.0, 'GarbageItem', 1),
('Level1', 4.5, 0.5, 6.0, 0.0, 0.0, 0.0, 1.0, 'SpecialItem', 1),
('Level1', 6.0, 0.5, 6.0, 0.0, 0.0, 0.0, 1.0, 'SpecialItem', 2),
('Level1', 7.5, 0.5, 6.0, 0.0, 0.0, 0.0, 1.0, 'GarbageItem', 3),
('Level2', 0.0, 0.5, 3.0, 0.0, 0.0, 0.0, 1.0, 'AmmoItem', 9),
('Level2', 1.5, 0.5, 3.0, 0.0, 0.0, 0.0, 1.0, 'AquaItem', 2),
('Level2', -1.5, 0.5, 3.0, 0.0, 0.0, 0.0, 1.0, 'GarbageItem', 2);

-- The box (SaveKey item index 1), the trader (index 2), the enemy's body (index 7) and the ammo crate (index 11) of Level1.
INSERT INTO HolderItem (SaveKey, ItemType, ItemId) VALUES
('Scene Assets/Scenes/Level1.unity item 1', 'AmmoItem', 10),
('Scene Assets/Scenes/Level1.unity item 1', 'FoodItem', 2),
('Scene Assets/Scenes/Level1.unity item 1', 'DrugItem', 3),
('Scene Assets/Scenes/Level1.unity item 1', 'BatteryItem', 2),
('Scene Assets/Scenes/Level1.unity item 2', 'DrugItem', 4),
('Scene Assets/Scenes/Level1.unity item 2', 'AquaItem', 3),
('Scene Assets/Scenes/Level1.unity item 2', 'AmmoItem', 11),
('Scene Assets/Scenes/Level1.unity item 2', 'WeaponItem', 5),
('Scene Assets/Scenes/Level1.unity item 2', 'AntiradinItem', 2),
('Scene Assets/Scenes/Level1.unity item 2', 'FoodItem', 3),
('Scene Assets/Scenes/Level1.unity item 2', 'DrugItem', 6),
('Scene Assets/Scenes/Level1.unity item 7', 'AmmoItem', 13),
('Scene Assets/Scenes/Level1.unity item 7', 'DrugItem', 5),
('Scene Assets/Scenes/Level1.unity item 11', 'AmmoItem', 14),
('Scene Assets/Scenes/Level1.unity item 11', 'AmmoItem', 15);
