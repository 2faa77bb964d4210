-- Rows for the FormsExample pages that read MariaDB, loaded after schema.sql:
--   mariadb backoffice < examples/FormsExample/beispieldaten.sql
-- SQL-Liste: 1000 customers
INSERT INTO kunden (aEmail) SELECT CONCAT('kunde', LPAD(seq, 4, '0'), '@beispiel.de') FROM seq_1_to_1000;
-- E-Mail-Vorschläge: addresses in several of the tables it reads, some several to a field, one twice
INSERT INTO angehoerige (aEmail) VALUES ('Anna.Berg@beispiel.de; max.berg@beispiel.de');
INSERT INTO personal (aEMail, aPrivEMail) VALUES ('anna.berg@beispiel.de', 'zora.klein@privat.de');
INSERT INTO user (aEmail) VALUES ('bernd.adler@beispiel.de');
INSERT INTO finanzaemter (EMAIL_Adresse, EMAIL_Adresse_neuerDS) VALUES ('poststelle@finanzamt.de', '0');
-- Bildbearbeitung: one saved frame
INSERT INTO bildrahmen (aRahmenName, BreitePx, HoehePx) VALUES ('Vorschau', 240, 180);
