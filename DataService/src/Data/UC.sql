CREATE TABLE Collection (ID INTEGER PRIMARY KEY AUTOINCREMENT, Name TEXT);
CREATE TABLE Volume (ID INTEGER PRIMARY KEY AUTOINCREMENT, IdCollection INTEGER, Name TEXT);
CREATE TABLE File (ID INTEGER PRIMARY KEY AUTOINCREMENT, IdVolume INTEGER, TreeCode TEXT, Path TEXT, IsDirectory BOOLEAN);
CREATE TABLE Parameter (Name TEXT PRIMARY KEY, Value TEXT);

-- SQLite cascades foreign keys only after a pragma on each connection: triggers do it here.
CREATE TRIGGER CollectionDelete AFTER DELETE ON Collection BEGIN DELETE FROM Volume WHERE IdCollection = OLD.ID; END;
CREATE TRIGGER VolumeDelete AFTER DELETE ON Volume BEGIN DELETE FROM File WHERE IdVolume = OLD.ID; END;

CREATE VIEW SearchView AS
SELECT File.*, Volume.Name AS VolumeName, Volume.IdCollection
FROM File JOIN Volume ON Volume.ID = File.IdVolume;
