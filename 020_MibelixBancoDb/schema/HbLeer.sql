-- Benutzerdatenbank (HbDatNNN.alfdb7, Vorlage HbLeer.new).
-- Vorlage neu erzeugen: sqlite3 HbLeer.new < HbLeer.sql
-- Beträge als Text "1234,50", Datum als Text "yyyyMMdd" (HBCI), Zeit als Text "HHmmss".
-- Ganzzahlen als INT (Int32 im Programm), Schlüssel ID ohne eigenen Wert wird vergeben.
CREATE TABLE Optionen (ID INTEGER PRIMARY KEY, Version INT, Passwort TEXT, Benutzer TEXT, Konvert INT,
  RegelVersion INT, Flags INT, Zusatz TEXT, Einstellung TEXT);
CREATE TABLE Benutzer (ID INTEGER PRIMARY KEY, Name TEXT, Typ INT, Rechte TEXT);
CREATE TABLE BankDaten (ID INT PRIMARY KEY, BankName TEXT, Bankleitzahl TEXT, Benutzerkennung TEXT,
  KundenID TEXT, MediumName TEXT, Sicherheitsmodus INT, HBCIVersion INT, Tan TEXT, Flags INT);
CREATE TABLE Konten (ID INT PRIMARY KEY, Nr INT, BankID INT NOT NULL ON CONFLICT REPLACE DEFAULT 0,
  Kontotyp INT NOT NULL ON CONFLICT REPLACE DEFAULT 0, Kontonummer TEXT, Unterkonto TEXT, Kontoname TEXT,
  Name TEXT, Strasse TEXT, Ort TEXT, BLZ_Konto TEXT, IBAN TEXT, BIC TEXT, Kontowährung TEXT,
  Kontoproduktbezeichnung TEXT, Saldo TEXT, SaldoDatum TEXT, SaldoAbruf TEXT, UmsStand TEXT,
  Flags INT NOT NULL ON CONFLICT REPLACE DEFAULT 0, KontoFlags INT, Medien TEXT);
CREATE TABLE Umsätze (ID INTEGER PRIMARY KEY, KontoID INT, KontoNummer TEXT, BLZ_Konto TEXT, Betrag TEXT,
  Währung TEXT, Einnahme INT, Name TEXT, VWZ TEXT, BuchungsID TEXT, BuchungsDatum TEXT,
  WertstellungsDatum TEXT, AuswDatum TEXT, Buchungstext TEXT, SaldoVor TEXT, SaldoNach TEXT,
  Primanota TEXT, AuszugNummer INT, SeitenNummer INT, Referenz TEXT, BankReferenz TEXT,
  BuchungsSchlüssel TEXT, EndToEndId TEXT, MandatsRef TEXT, GläubigerID TEXT, SEPA TEXT, gvCode TEXT,
  Netto TEXT, Gebuehr TEXT, Status INT, Kategorie INT, Kostenstelle INT, Notiz TEXT, Regeln TEXT,
  LeseStatus INT, EditStatus INT, Steuer INT, Flags INT, AuftID INT, UmbID INT);
CREATE TABLE UmsZusatz (ID INTEGER PRIMARY KEY, KontoID INT, BuchungsID TEXT, Typ INT, Betrag TEXT,
  Name TEXT, VWZ TEXT, Kategorie INT, Kostenstelle INT, BuchungsDatum TEXT, AuswDatum TEXT,
  WertstellungsDatum TEXT);
CREATE TABLE OffeneUmsätze (ID INTEGER PRIMARY KEY, KontoID INT, Typ INT, Betrag TEXT, Kategorie INT,
  BuchungsDatum TEXT, Buchungstext TEXT, Vwz TEXT, SaldoNach TEXT);
CREATE TABLE Bestand (ID INTEGER PRIMARY KEY, KontoID INT, Typ INT, Status INT, Flags INT, Name TEXT,
  VWZ TEXT, Betrag TEXT, Währung TEXT, AusfDatum TEXT, AusfTag INT, Turnus INT, ZeitEinheit TEXT,
  Letztmals TEXT, Abgleich TEXT, AbgleichTage INT, EmpfKonto TEXT, EmpfBLZ TEXT, BuchungsID TEXT,
  Kategorie INT);
CREATE TABLE Kategorien (ID INTEGER PRIMARY KEY, Kategorie TEXT, Parent INT, Einnahmen INT);
CREATE TABLE Kostenstellen (ID INTEGER PRIMARY KEY, Name TEXT, Parent INT, Einnahmen INT, Flags INT);
CREATE TABLE Regeln (ID INTEGER PRIMARY KEY, Nr INT, Stand INT, KontoID INT, KatID INT, Typ INT,
  Regel TEXT, Daten TEXT);
CREATE TABLE Empfänger (ID INT PRIMARY KEY, Name TEXT, Kontonummer TEXT, Bankleitzahl TEXT,
  BankName TEXT, BankOrt TEXT, BankLand INT, Strasse TEXT, Ort TEXT, Telefon TEXT, Typ INT, Datum TEXT,
  Anzahl INT, Betrag TEXT, VWZ TEXT, MandatsRef TEXT, Memo TEXT, Skonto TEXT, Notiz TEXT);
CREATE TABLE Zahlungen (ID INTEGER PRIMARY KEY, EmpfID INT, KontoID INT, Typ INT, Nr INT, Betrag TEXT,
  Währung TEXT, VWZ TEXT, Kategorie INT, TextSchl TEXT, EndToEndId TEXT, Notiz TEXT, Zusatz TEXT,
  Datum TEXT, Erstmals TEXT, Letztmals TEXT, NextTermin TEXT);
CREATE TABLE Aufträge (ID INTEGER PRIMARY KEY, KontoID INT, Status INT, Typ INT, Kennung TEXT,
  Betrag TEXT, Währung TEXT, Name TEXT, Bankland TEXT, EmpfKonto TEXT, EmpfBLZ TEXT, VWZ TEXT,
  KategorieID INT, Datum TEXT, Zeit TEXT, AusfDatum TEXT, Turnus INT, Memo TEXT, AuftragsID TEXT,
  SendDirekt INT, Mandatsref TEXT, EndToEndID TEXT, TextSchl TEXT, GläubigerID TEXT, SammelID INT);
CREATE TABLE Sammelaufträge (ID INTEGER PRIMARY KEY, KontoID INT, Status INT, Kennung TEXT, Name TEXT,
  Flags INT, Betrag TEXT, Währung TEXT, Anzahl INT, RefNr TEXT, AusfDatum TEXT, GläubigerID TEXT,
  Sequenz TEXT, Datum TEXT, Zeit TEXT);
CREATE TABLE SammelEinzel (ID INTEGER PRIMARY KEY, SammelID INT, Kennung TEXT, Name TEXT,
  Konto_Empf TEXT, BLZ_Empf TEXT, Betrag TEXT, Währung TEXT, VWZ TEXT, TextSchl TEXT, Mandatsref TEXT,
  EndToEndID TEXT, NextTermin TEXT, Turnus INT);
CREATE TABLE Daten (ID INTEGER PRIMARY KEY, Typ INT, BankID INT, Flag INT, Datum TEXT, Zeit TEXT,
  Titel TEXT, Daten TEXT, SQL TEXT, Key TEXT);
CREATE TABLE Farben (ID INTEGER PRIMARY KEY, Typ INT, Ref INT, Farbe INT, Name TEXT);
CREATE TABLE Auszüge (ID INTEGER PRIMARY KEY, KontoID INT, Auszug TEXT);
INSERT INTO Optionen (ID, Version, Passwort, Benutzer, Konvert, RegelVersion, Flags, Zusatz, Einstellung)
  VALUES (1, 7, '', '', 0, 0, 0, '', '');
