-- The dictionary shipped with the app: one table per initial letter, li numbered without gaps.
-- ld: the first character is dropped; <S...S> bold, <E...E> italic, "v. word" a cross-reference.
CREATE TABLE a (li TEXT PRIMARY KEY, lm TEXT, ld TEXT);
CREATE TABLE b (li TEXT PRIMARY KEY, lm TEXT, ld TEXT);
CREATE TABLE c (li TEXT PRIMARY KEY, lm TEXT, ld TEXT);
CREATE TABLE d (li TEXT PRIMARY KEY, lm TEXT, ld TEXT);
CREATE TABLE e (li TEXT PRIMARY KEY, lm TEXT, ld TEXT);
CREATE TABLE f (li TEXT PRIMARY KEY, lm TEXT, ld TEXT);
CREATE TABLE g (li TEXT PRIMARY KEY, lm TEXT, ld TEXT);
CREATE TABLE h (li TEXT PRIMARY KEY, lm TEXT, ld TEXT);
CREATE TABLE i (li TEXT PRIMARY KEY, lm TEXT, ld TEXT);
CREATE TABLE j (li TEXT PRIMARY KEY, lm TEXT, ld TEXT);
CREATE TABLE k (li TEXT PRIMARY KEY, lm TEXT, ld TEXT);
CREATE TABLE l (li TEXT PRIMARY KEY, lm TEXT, ld TEXT);
CREATE TABLE m (li TEXT PRIMARY KEY, lm TEXT, ld TEXT);
CREATE TABLE n (li TEXT PRIMARY KEY, lm TEXT, ld TEXT);
CREATE TABLE o (li TEXT PRIMARY KEY, lm TEXT, ld TEXT);
CREATE TABLE p (li TEXT PRIMARY KEY, lm TEXT, ld TEXT);
CREATE TABLE q (li TEXT PRIMARY KEY, lm TEXT, ld TEXT);
CREATE TABLE r (li TEXT PRIMARY KEY, lm TEXT, ld TEXT);
CREATE TABLE s (li TEXT PRIMARY KEY, lm TEXT, ld TEXT);
CREATE TABLE t (li TEXT PRIMARY KEY, lm TEXT, ld TEXT);
CREATE TABLE u (li TEXT PRIMARY KEY, lm TEXT, ld TEXT);
CREATE TABLE v (li TEXT PRIMARY KEY, lm TEXT, ld TEXT);
CREATE TABLE w (li TEXT PRIMARY KEY, lm TEXT, ld TEXT);
CREATE TABLE x (li TEXT PRIMARY KEY, lm TEXT, ld TEXT);
CREATE TABLE y (li TEXT PRIMARY KEY, lm TEXT, ld TEXT);
CREATE TABLE z (li TEXT PRIMARY KEY, lm TEXT, ld TEXT);
INSERT INTO a VALUES
('a_000001', 'abbandonare', '§<Sabbandonare S><Ev. tr.E> 1. lasciare, mollare, piantare. 2. <Efig.E> tralasciare, v. trascurare.'),
('a_000002', 'abile', '§<Sabile S><Eagg.E> capace, esperto, bravo; ≈ destro. ↔ incapace.'),
('a_000003', 'abitare', '§<Sabitare S><Ev. intr.E> risiedere, vivere, stare. <Ev. tr.E> occupare. v. abitazione'),
('a_000004', 'abitazione', '§<Sabitazione S><Es. f.E> dimora, alloggio, residenza. v. casa'),
('a_000005', 'accorto', '§<Saccorto S><Eagg.E> avveduto, prudente, sagace. v. abile'),
('a_000006', 'allegro', '§<Sallegro S><Eagg.E> 1. lieto, gioioso, contento. 2. <Emus.E> vivace, brioso. ↔ mesto, v. triste'),
('a_000007', 'amico', '§<Samico S><Es. m.E> compagno, sodale, confidente. ↔ nemico, avversario.'),
('a_000008', 'anguria', '§<Sanguria S><Es. f.E> cocomero, melone d''acqua.'),
('a_000009', 'antico', '§<Santico S><Eagg.E> vecchio, remoto, arcaico. ↔ moderno, nuovo.'),
('a_000010', 'aprire', '§<Saprire S><Ev. tr.E> spalancare, disserrare, sbloccare. ↔ serrare, v. chiudere'),
('a_000011', 'ardito', '§<Sardito S><Eagg.E> audace, temerario, intrepido. v. coraggioso'),
('a_000012', 'attento', '§<Sattento S><Eagg.E> vigile, concentrato, scrupoloso. ↔ distratto, v. accorto');
INSERT INTO b VALUES
('b_000001', 'bello', '§<Sbello S><Eagg.E> 1. grazioso, leggiadro, avvenente. 2. pregevole, riuscito. ↔ brutto.'),
('b_000002', 'bravo', '§<Sbravo S><Eagg.E> capace, valente, esperto. ↔ inabile, v. abile'),
('b_000003', 'buono', '§<Sbuono S><Eagg.E> 1. benevolo, gentile, mite. 2. gustoso, saporito. ↔ cattivo.');
INSERT INTO c VALUES
('c_000001', 'casa', '§<Scasa S><Es. f.E> dimora, alloggio, tetto; ≈ focolare. v. abitazione'),
('c_000002', 'chiudere', '§<Schiudere S><Ev. tr.E> serrare, sbarrare, tappare. ↔ spalancare, v. aprire'),
('c_000003', 'coraggioso', '§<Scoraggioso S><Eagg.E> audace, valoroso, impavido. ↔ vile, v. ardito');
INSERT INTO m VALUES
('m_000001', 'marinare', '§<Smarinare S><Ev. tr.E> 1. mettere in marinata. 2. <Efam.E> marinare la scuola: bigiare, saltare le lezioni.');
INSERT INTO r VALUES
('r_000001', 'ragazzo', '§<Sragazzo S><Es. m.E> giovane, giovanotto, adolescente, fanciullo. ↔ adulto.');
INSERT INTO t VALUES
('t_000001', 'trascurare', '§<Strascurare S><Ev. tr.E> tralasciare, omettere, negligere. v. abbandonare'),
('t_000002', 'triste', '§<Striste S><Eagg.E> mesto, afflitto, malinconico. ↔ lieto, v. allegro');
