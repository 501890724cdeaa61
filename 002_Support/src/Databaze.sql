/*
    Databaze.sql - SQL Server schema of the suite (eTraining, KompetencniMatice, Nabidka, dashboard).

    Run it once inside an empty database (create the database first, then run this script in it),
    e.g.  sqlcmd -S <server> -d <database> -U <user> -P <password> -f 65001 -i Databaze.sql
    The database collation must be case-insensitive (the SQL Server default is): the code writes
    some names in other case than declared here (e.g. "a.iduseku").

    Notes for whoever changes this file:
    - Column ORDER matters. Many readers use SELECT * or read columns by position
      (GetInt32(0), GetValue(1), ...). Do not reorder columns, and add new ones only at the end.
    - No foreign keys on purpose: the code deletes parents before children or leaves children
      behind (MaskaStanic before Stanice, Matice_OblastVyroby without its Matice_Pracoviste,
      Zamestnanec while Inzerat_Inzerat rows still point to it), which a constraint would refuse.
    - Some tables are joined and filtered by unqualified column names (aktivni, uzivatel, idZam,
      idUseku, prijmeni). Adding such a column to Usek, Inzerat_Inzerat, Matice_Pracoviste or
      Matice_Kompetence makes those statements ambiguous.
    - Tables shared by the modules (Usek, Opravneni, Zamestnanec, Zaskoleni, Matice_Kompetence,
      Matice_Pozice, Matice_SmenovyModel) satisfy the statements of all of them.
*/

/* ===================== Shared tables ===================== */

-- Departments. No screen creates them; see the seed rows at the end.
-- eTraining reads SELECT * by position 0-10, KompetencniMatice positions 0-2.
CREATE TABLE Usek (
    id                       int            NOT NULL PRIMARY KEY,
    nazev                    nvarchar(255)  NULL,
    poznamka                 nvarchar(1000) NULL,
    zaskolovaciInstrukce     nvarchar(500)  NULL,
    priruckyMA               nvarchar(500)  NULL,
    nastupniPokyny           bit            NOT NULL DEFAULT 0,
    proskoleniStanic         bit            NOT NULL DEFAULT 0,
    pravidla                 bit            NOT NULL DEFAULT 0,
    vyhodnoceni              bit            NOT NULL DEFAULT 0,
    manual                   nvarchar(500)  NULL,
    kontrolaSkoliteleStanice bit            NOT NULL DEFAULT 0
);

-- Permissions, one row per login (nt, stored lower case) and department.
-- Read with SELECT * by position: nt, jmeno, prijmeni, oddeleni, email, role, idUseku.
-- role: 0 = no permission, 1 = administrator.
CREATE TABLE Opravneni (
    nt       nvarchar(50)  NOT NULL,
    jmeno    nvarchar(255) NULL,
    prijmeni nvarchar(255) NULL,
    oddeleni nvarchar(255) NULL,
    email    nvarchar(255) NULL,
    role     int           NOT NULL,
    idUseku  int           NOT NULL,
    PRIMARY KEY (nt, idUseku)
);

-- Employees. The id comes from SCOPE_IDENTITY() after the INSERT.
CREATE TABLE Zamestnanec (
    id                 int IDENTITY(1,1) NOT NULL PRIMARY KEY,
    osCislo            nvarchar(255) NULL,
    jmeno              nvarchar(255) NULL,
    prijmeni           nvarchar(255) NULL,
    stredisko          nvarchar(255) NULL,
    datumNastupu       datetime      NOT NULL,
    ulozil             nvarchar(255) NULL,
    casUlozeni         datetime      NOT NULL,
    idUseku            int           NOT NULL,
    aktivni            bit           NOT NULL,
    kategorie          nvarchar(255) NULL,
    pohlavi            nvarchar(255) NULL,
    smenovyModel       nvarchar(255) NULL,
    pozice             nvarchar(255) NULL,
    datumUkonceni      datetime      NULL,
    idZapujcenehoUseku int           NULL
);

-- One training record per employee: the code writes the employee's id into both id and idZam,
-- so id is not an identity.
CREATE TABLE Zaskoleni (
    id              int           NOT NULL PRIMARY KEY,
    idZam           int           NOT NULL,
    ocSkolitele     nvarchar(255) NULL,
    jmenoSkolitele  nvarchar(255) NULL,
    linka           nvarchar(255) NULL,
    uzavreno        bit           NOT NULL,
    uzavrenoDatum   datetime      NULL,
    poznamka        nvarchar(max) NULL,
    terminZaskoleni datetime      NULL
);

/* ===================== eTraining ===================== */

-- Department questions. SELECT * by position: id, otazka, aktivni, zalozka, datumZadani.
CREATE TABLE CheckList (
    id          int IDENTITY(1,1) NOT NULL PRIMARY KEY,
    otazka      nvarchar(max) NULL,
    aktivni     bit           NOT NULL,
    zalozka     int           NOT NULL,
    datumZadani datetime      NOT NULL,
    idUseku     int           NOT NULL
);

-- An employee's copy of the questions. SELECT * by position: id, idZam, otazka, zalozka, splneno.
CREATE TABLE CheckListZam (
    id      int IDENTITY(1,1) NOT NULL PRIMARY KEY,
    idZam   int           NOT NULL,
    otazka  nvarchar(max) NULL,
    zalozka int           NOT NULL,
    splneno int           NOT NULL
);

-- SELECT * by position: id, idZam, stanice, seznamen, hodnoceni, poznamka, datumVlozeni.
CREATE TABLE CheckListStanice (
    id           int IDENTITY(1,1) NOT NULL PRIMARY KEY,
    idZam        int           NOT NULL,
    stanice      nvarchar(255) NULL,
    seznamen     bit           NOT NULL,
    hodnoceni    int           NOT NULL,
    poznamka     nvarchar(max) NULL,
    datumVlozeni datetime      NOT NULL
);

-- SELECT * by position 0-9 in this order; poznamka and datumHodnoceni are left out on insert.
CREATE TABLE Hodnoceni (
    id              int IDENTITY(1,1) NOT NULL PRIMARY KEY,
    idZam           int           NOT NULL,
    poznamka        nvarchar(max) NULL,
    hodnoceniStanic int           NOT NULL,
    chlPrvniDen     bit           NOT NULL,
    chlPravidla     bit           NOT NULL,
    chlStanice      bit           NOT NULL,
    pocetStanic     int           NOT NULL,
    uzavreno        bit           NOT NULL,
    datumHodnoceni  datetime      NULL
);

-- SELECT * by position: id, nazev, idUseku.
CREATE TABLE MaskaStanic (
    id      int IDENTITY(1,1) NOT NULL PRIMARY KEY,
    nazev   nvarchar(255) NULL,
    idUseku int           NOT NULL
);

-- SELECT * by position: id, nazev, idMasky.
CREATE TABLE Stanice (
    id      int IDENTITY(1,1) NOT NULL PRIMARY KEY,
    nazev   nvarchar(255) NULL,
    idMasky int           NOT NULL
);

/* ===================== KompetencniMatice ===================== */

-- Production types. No screen creates them; see the seed rows. SELECT * by position: id, nazev.
CREATE TABLE Matice_TypVyroby (
    id    int           NOT NULL PRIMARY KEY,
    nazev nvarchar(255) NULL
);

-- Competence classes. No screen creates them; see the seed rows.
CREATE TABLE Matice_Trida (
    id          int           NOT NULL PRIMARY KEY,
    nazev       nvarchar(255) NULL,
    dlouhyNazev nvarchar(255) NULL
);

-- Job positions (also read by eTraining).
CREATE TABLE Matice_Pozice (
    id    int IDENTITY(1,1) NOT NULL PRIMARY KEY,
    nazev nvarchar(255) NULL
);

-- Shift models (also read by eTraining and Nabidka).
CREATE TABLE Matice_SmenovyModel (
    id    int IDENTITY(1,1) NOT NULL PRIMARY KEY,
    nazev nvarchar(255) NULL
);

-- Production areas of a department. idMasky exists only because OblastVyroby.SmazatOblast runs
-- "DELETE FROM Matice_OblastVyroby WHERE idMasky = ..." in the same batch as the real delete;
-- without the column the whole batch fails. The code never writes it.
CREATE TABLE Matice_OblastVyroby (
    id      int IDENTITY(1,1) NOT NULL PRIMARY KEY,
    nazev   nvarchar(255) NULL,
    idTypu  int           NOT NULL,
    idUseku int           NOT NULL,
    barva   nvarchar(255) NULL,
    idMasky int           NULL
);

-- Workplaces of a production area.
CREATE TABLE Matice_Pracoviste (
    id        int IDENTITY(1,1) NOT NULL PRIMARY KEY,
    nazev     nvarchar(255) NULL,
    idOblasti int           NOT NULL
);

-- One competence per employee and workplace (the code upserts by idZam and idPracoviste).
-- idTridy: 0 = not set, otherwise Matice_Trida.id.
CREATE TABLE Matice_Kompetence (
    idZam        int NOT NULL,
    idPracoviste int NOT NULL,
    hodnoceni    int NULL,
    idTridy      int NOT NULL,
    PRIMARY KEY (idZam, idPracoviste)
);

/* ===================== Nabidka (job board) ===================== */

-- Time choices for notices.
CREATE TABLE Inzerat_Cas (
    id  int IDENTITY(1,1) NOT NULL PRIMARY KEY,
    cas nvarchar(255) NULL
);

-- Reasons; nabidka 1 = used on offers, 0 = used on requests.
CREATE TABLE Inzerat_Duvod (
    id      int IDENTITY(1,1) NOT NULL PRIMARY KEY,
    duvod   nvarchar(255) NULL,
    nabidka bit           NOT NULL
);

-- Contact persons. Never deleted, deactivated with aktivni = 0. uzivatel is the login name.
-- The first 15 columns are in the order the readers take them.
CREATE TABLE Inzerat_KontaktniOsoba (
    id              int IDENTITY(1,1) NOT NULL PRIMARY KEY,
    jmeno           nvarchar(255) NULL,
    oddeleni        nvarchar(255) NULL,
    stredisko       nvarchar(255) NULL,
    usek            nvarchar(255) NULL,
    klapka          nvarchar(255) NULL,
    mobil           nvarchar(255) NULL,
    email           nvarchar(255) NULL,
    pozice          nvarchar(255) NULL,
    smenovyModel    nvarchar(255) NULL,
    zavod           nvarchar(255) NULL,
    hala            nvarchar(255) NULL,
    vchod           nvarchar(255) NULL,
    mistoVyzvednuti nvarchar(255) NULL,
    uzivatel        nvarchar(255) NULL,
    idUseku         int           NOT NULL,
    aktivni         bit           NOT NULL
);

-- Notices: typ 1 = offer of an employee (idZam set), otherwise a request (pohlavi,
-- smenovyModel, pozice set instead). status 1 = open, 2 = answered.
CREATE TABLE Inzerat_Inzerat (
    id                 int IDENTITY(1,1) NOT NULL PRIMARY KEY,
    datumVytvoreni     datetime       NOT NULL,
    datumOd            datetime       NOT NULL,
    datumDo            datetime       NOT NULL,
    casOd              nvarchar(255)  NULL,
    casDo              nvarchar(255)  NULL,
    duvod              nvarchar(1000) NULL,
    idZam              int            NULL,
    idZadavajiciho     int            NOT NULL,
    idReagujiciho      int            NULL,
    ntReagujiciho      nvarchar(255)  NULL,
    idZapujcenehoUseku int            NULL,
    typ                int            NOT NULL,
    status             int            NOT NULL,
    pohlavi            nvarchar(255)  NULL,
    smenovyModel       nvarchar(255)  NULL,
    pozice             nvarchar(255)  NULL,
    ukonceno           bit            NOT NULL,
    dobaReakce         int            NOT NULL
);
GO

/* ===================== Rows a fresh database needs ===================== */

-- Department 1. No screen creates departments (nothing in the code inserts into Usek); the
-- dashboard lists departments and hands the chosen id to eTraining and KompetencniMatice.
-- Rename it, and add further departments the same way. The five flags are eTraining's
-- per-department switches, all on here.
INSERT INTO Usek (id, nazev, poznamka, zaskolovaciInstrukce, priruckyMA, nastupniPokyny, proskoleniStanic, pravidla, vyhodnoceni, manual, kontrolaSkoliteleStanice)
VALUES (1, N'Úsek 1', NULL, NULL, NULL, 1, 1, 1, 1, NULL, 1);

-- Competence classes. No screen creates them. The code hard-codes ids 1 and 2
-- (Kompetentce.cs: "0-neni nastaveno, 1- del*, 2- del"; class 1 is rated 0-2, class 2 is rated 0-3).
INSERT INTO Matice_Trida (id, nazev, dlouhyNazev) VALUES (1, N'del*', N'Třída 1 (hodnocení 0-2)');
INSERT INTO Matice_Trida (id, nazev, dlouhyNazev) VALUES (2, N'del',  N'Třída 2 (hodnocení 0-3)');

-- Production type. No screen creates them; AdministraceControlViewModel.PridatOblastVyroby gives
-- every new production area idTypu = 1, so id 1 must exist. Add more as needed.
INSERT INTO Matice_TypVyroby (id, nazev) VALUES (1, N'Výroba');

-- Permissions (role 1 = administrator) for the login the code uses for its own user.
-- Needed by Usek.SelectUsekyPodleNT (eTraining), called by the dashboard
-- (003_Alsadex MainWindowViewModel) for 'usr01ab', the user ActiveDirectory.VyhledejUzivatelePodleNT
-- returns when the directory cannot be reached. Without it the dashboard lists no department.
INSERT INTO Opravneni (nt, jmeno, prijmeni, oddeleni, email, role, idUseku)
VALUES (N'usr01ab', N'Jan', N'Novák', N'ABC/IT', N'j.novak@corp.example', 1, 1);

-- Contact persons of the same user.
-- 'usr01ab': the dashboard's fallback user; MainWindowViewModel counts "my notices" with
-- Inzerat.PocetOtevrenychMychInzeratu("usr01ab"), which matches Inzerat_KontaktniOsoba.uzivatel.
INSERT INTO Inzerat_KontaktniOsoba (jmeno, oddeleni, stredisko, usek, klapka, mobil, email, pozice, smenovyModel, zavod, hala, vchod, mistoVyzvednuti, uzivatel, idUseku, aktivni)
VALUES (N'Jan Novák', N'ABC/IT', NULL, N'Úsek 1', NULL, NULL, N'j.novak@corp.example', NULL, NULL, NULL, NULL, NULL, NULL, N'usr01ab', 1, 1);
-- 'usr0001': KontaktniOsoba.HledejKontaktPodleNT (WHERE uzivatel = 'usr0001' AND aktivni = 1)
-- gives the dashboard its contact person and every new offer/request its poster
-- (NabidkaZamViewModel, NovaNabidkaViewModel, NovaPoptavkaViewModel). It must be in the same
-- department as the employees offered (NabidkaZamViewModel.Kontrola).
INSERT INTO Inzerat_KontaktniOsoba (jmeno, oddeleni, stredisko, usek, klapka, mobil, email, pozice, smenovyModel, zavod, hala, vchod, mistoVyzvednuti, uzivatel, idUseku, aktivni)
VALUES (N'Jan Novák', N'ABC/IT', NULL, N'Úsek 1', NULL, NULL, N'j.novak@corp.example', NULL, NULL, NULL, NULL, NULL, NULL, N'usr0001', 1, 1);

-- One active employee in department 1. Usek.SelectUsekyPodleNT (the dashboard's department list)
-- inner-joins Zamestnanec with aktivni = 1, so a department without an active employee is not
-- listed, and eTraining and KompetencniMatice, where employees are entered, cannot be opened.
-- This is the fallback user himself; without a Zaskoleni row he does not show in eTraining.
-- Deactivate or delete him once real employees exist.
INSERT INTO Zamestnanec (osCislo, jmeno, prijmeni, stredisko, datumNastupu, ulozil, casUlozeni, idUseku, aktivni, kategorie, pohlavi, smenovyModel, pozice)
VALUES (NULL, N'Jan', N'Novák', NULL, CAST(GETDATE() AS date), N'usr0001', GETDATE(), 1, 1, NULL, NULL, NULL, NULL);
GO
