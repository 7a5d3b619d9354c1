-- Bankleitzahlen (blz.ai7 im Bankenpfad); die Daten kommen aus dem BLZ-Verzeichnis der Bundesbank.
CREATE TABLE bleit7 (ID INTEGER PRIMARY KEY, BLZ TEXT, BIC TEXT, Bezeichnung TEXT, Ort TEXT);
