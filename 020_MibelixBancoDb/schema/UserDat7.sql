-- Benutzerverzeichnis (UserDat7.udb, Vorlage UserDat7.new)
-- Vorlage neu erzeugen: sqlite3 UserDat7.new < UserDat7.sql
CREATE TABLE UserDaten (UserID INTEGER PRIMARY KEY, Name TEXT, Pfad TEXT, INIDatei TEXT, Aktiv BOOLEAN,
  Benutzertyp INT);
