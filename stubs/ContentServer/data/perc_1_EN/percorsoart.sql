-- percorsoart.db of the sample tour (EN): the four tables the app reads.
-- tbl_multimedia_content.TypeMulti: 1 photo, 3 audio; Nome is the file in the zip (from data/media).
CREATE TABLE tbl_content_detail (IdContent INTEGER, Titolo TEXT, Descrizione TEXT, ImageThumb TEXT, Codice INTEGER, IdRaggio INTEGER, SubTitle TEXT);
CREATE TABLE tbl_multimedia_content (IdMultimedia INTEGER, IdContent INTEGER, Position INTEGER, TypeMulti INTEGER, Nome TEXT);
CREATE TABLE tbl_beacon (Id INTEGER, UDID TEXT, Major INTEGER, Minor INTEGER);
CREATE TABLE tbl_join_beacon_cont (IdBeacon INTEGER, IdContent INTEGER);
INSERT INTO tbl_content_detail VALUES (101, 'Madonna and Child', 'Carved in white marble, it welcomes visitors at the entrance of the basilica.', '', 1, 0, 'Marble, 15th century');
INSERT INTO tbl_content_detail VALUES (102, 'Madonna and Child, the face', 'The face of the Madonna seen from close by.', '', 1, 0, '');
INSERT INTO tbl_content_detail VALUES (103, 'The pulpit', 'The marble pulpit, with the stories of the life of Christ.', '', 2, 0, 'Marble, 16th century');
INSERT INTO tbl_content_detail VALUES (104, 'Crucifix', 'A crucifix of painted wood.', '', 3, 0, '');
INSERT INTO tbl_content_detail VALUES (105, 'Baptismal font', 'The basin of the font, with its bronze lid.', '', 12, 0, 'Bronze, 17th century');
INSERT INTO tbl_multimedia_content VALUES (1, 101, 1, 1, 'foto_101.png');
INSERT INTO tbl_multimedia_content VALUES (2, 101, 2, 3, 'audio_1.wav');
INSERT INTO tbl_multimedia_content VALUES (3, 102, 1, 1, 'foto_102.png');
INSERT INTO tbl_multimedia_content VALUES (4, 103, 1, 1, 'foto_103.png');
INSERT INTO tbl_multimedia_content VALUES (5, 103, 2, 3, 'audio_2.wav');
INSERT INTO tbl_multimedia_content VALUES (6, 104, 1, 1, 'foto_104.png');
INSERT INTO tbl_multimedia_content VALUES (7, 105, 1, 1, 'foto_105.png');
INSERT INTO tbl_beacon VALUES (1, 'F7826DA6-4FA2-4E98-8024-BC5B71E0860E', 100, 1);
INSERT INTO tbl_beacon VALUES (2, 'F7826DA6-4FA2-4E98-8024-BC5B71E0860E', 100, 2);
INSERT INTO tbl_beacon VALUES (3, 'F7826DA6-4FA2-4E98-8024-BC5B71E0860E', 100, 3);
INSERT INTO tbl_join_beacon_cont VALUES (1, 102);
INSERT INTO tbl_join_beacon_cont VALUES (2, 103);
INSERT INTO tbl_join_beacon_cont VALUES (3, 104);
INSERT INTO tbl_join_beacon_cont VALUES (3, 105);
