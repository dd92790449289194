-- LimitMachine database: PostgreSQL 15 stand-in for the Oracle schema the library reads.
--
-- Load into an empty database as its owner:  psql -v ON_ERROR_STOP=1 -f schema.sql
--
-- Layout
--   data.*      tables and sequences
--   public.*    one view per OBJ_TYPE of the library (SUZEL, MNOZINOVYSUBJEKT, ...),
--               read through sys_pkg.openview
--   <x>_pkg.*   one schema per Oracle package X_PKG, one function per procedure.
--               Arguments are in the order the callers build their lists; values the
--               caller reads back are INOUT arguments (ASUBJEKTID, AUZELID, ATIMESTAMP, ...);
--               lists come back in a trailing OUT io_cursor refcursor.
--
-- Save rules (every *_pkg.ulozit-like function)
--   id 0 -> insert; otherwise update, which must find the TIME_STAMP it was given
--   (optimistic lock: an exception when no row matches).  The new TIME_STAMP is
--   clock_timestamp(); CREATEDAT/CREATEDBY are set on insert, LASTMODIFIEDAT/LASTMODIFIEDBY
--   on every save.  All dates are timestamp without time zone (session TimeZone).

SET client_min_messages = warning;

CREATE SCHEMA data;

-- ---------------------------------------------------------------------------------------
-- Sequences (ids up to 1999 are left to the seed rows)
-- ---------------------------------------------------------------------------------------

CREATE SEQUENCE data.suzel_seq START WITH 2000;
CREATE SEQUENCE data.subjekt_seq START WITH 2000;          -- LOCALID of subjects and groups
CREATE SEQUENCE data.mnozina_kod_seq START WITH 2000;      -- CODE of a group saved without one
CREATE SEQUENCE data.vazba_seq START WITH 2000;
CREATE SEQUENCE data.limit_seq START WITH 2000;
CREATE SEQUENCE data.navrh_prvek_ms_seq START WITH 2000;
CREATE SEQUENCE data.navrh_vazba_ss_seq START WITH 2000;
CREATE SEQUENCE data.priloha_seq START WITH 2000;
CREATE SEQUENCE data.mnozinovy_subjekt_priloha_seq START WITH 2000;

-- ---------------------------------------------------------------------------------------
-- Code tables
-- ---------------------------------------------------------------------------------------

CREATE TABLE data.typmnoziny (
    typmnozinyid integer PRIMARY KEY,
    code         text    NOT NULL UNIQUE,
    nazev        text    NOT NULL,
    stav         integer NOT NULL DEFAULT 1
);

CREATE TABLE data.duvodvazbyms (
    duvodvazbymsid integer PRIMARY KEY,
    typmnozinyid   integer NOT NULL REFERENCES data.typmnoziny,
    code           text    NOT NULL UNIQUE,
    nazev          text    NOT NULL,
    stav           integer NOT NULL DEFAULT 1
);

CREATE TABLE data.typvazbyss (
    typvazbyssid   integer PRIMARY KEY,
    duvodvazbymsid integer REFERENCES data.duvodvazbyms,
    code           text    NOT NULL UNIQUE,
    nazev          text    NOT NULL,
    stav           integer NOT NULL DEFAULT 1
);

CREATE TABLE data.country (
    countryid integer PRIMARY KEY,
    code      text    NOT NULL UNIQUE,
    nazev     text    NOT NULL,
    stav      integer NOT NULL DEFAULT 1
);

CREATE TABLE data.gamsfinger (
    gamsfingerid integer PRIMARY KEY,
    code         text    NOT NULL UNIQUE,
    nazev        text    NOT NULL,
    stav         integer NOT NULL DEFAULT 1
);

CREATE TABLE data.typlimitu (
    typlimituid integer PRIMARY KEY,
    code        text    NOT NULL UNIQUE,
    nazev       text    NOT NULL,
    stav        integer NOT NULL DEFAULT 1
);

CREATE TABLE data.produkcnisystem (
    produkcnisystemid     integer   PRIMARY KEY,
    code                  text      NOT NULL UNIQUE,
    nazev                 text      NOT NULL,
    wsadresa              text,
    wsuzivatel            text,
    wsheslo               text,
    lastbusinessimport    timestamp NOT NULL DEFAULT timestamp '2000-01-01',
    lastinvolvementimport timestamp NOT NULL DEFAULT timestamp '2000-01-01',
    lastinvolvementloadid integer   NOT NULL DEFAULT 0,
    stav                  integer   NOT NULL DEFAULT 1
);

CREATE TABLE data.systemovainformace (
    systemovainformaceid integer PRIMARY KEY,
    code                 text    NOT NULL UNIQUE,
    value                text    NOT NULL,
    stav                 integer NOT NULL DEFAULT 1
);

-- ---------------------------------------------------------------------------------------
-- Nodes, subjects, groups
-- ---------------------------------------------------------------------------------------

-- SUZELTYPID: 1 subject, 2 attribute set, 3 enumerated set (group), 4 virtual
CREATE TABLE data.suzel (
    suzelid    integer PRIMARY KEY,
    suzeltypid integer NOT NULL,
    localid    integer NOT NULL,
    UNIQUE (suzeltypid, localid)
);

CREATE TABLE data.zakladnisubjekt (
    localid        integer   PRIMARY KEY,
    code           text,
    nazev          text      NOT NULL,
    infoklientid   integer,
    tscode         text,
    midascode      text,
    coconutcode    text,
    datumnarozeni  text,
    jmeno          text,
    prijmeni       text,
    firma          text,
    rc             text,
    ico            text,
    swift          text,
    corporateflag  integer,
    stav           integer   NOT NULL DEFAULT 1,
    createdat      timestamp NOT NULL,
    createdby      integer   NOT NULL,
    lastmodifiedat timestamp NOT NULL,
    lastmodifiedby integer   NOT NULL,
    time_stamp     timestamp NOT NULL
);

CREATE TABLE data.mnozinovysubjekt (
    localid            integer   PRIMARY KEY,
    code               text      NOT NULL,
    typmnozinyid       integer   NOT NULL REFERENCES data.typmnoziny,
    countryofriskid    integer,
    gamsfingerid       integer,
    nazev              text      NOT NULL,
    coconutcode        text,
    managername        text,
    stav               integer   NOT NULL,
    primarycarelpam    integer,
    primarycarerm      integer,
    primarycarera      integer,
    poznamka           text,
    tigertype          text,
    ratingmodel        text,
    approvedrating     text,
    ratingapprovaldate timestamp,
    nekonzistentni     text,
    kotovany           text,
    createdat          timestamp NOT NULL,
    createdby          integer   NOT NULL,
    lastmodifiedat     timestamp NOT NULL,
    lastmodifiedby     integer   NOT NULL,
    time_stamp         timestamp NOT NULL
);

-- member link group -> subject (one row per pair, STAV 0 when removed)
CREATE TABLE data.mnozinovysubjektvazba (
    mnozinovysubjektid integer   NOT NULL,
    zakladnisubjektid  integer   NOT NULL,
    silavazby          numeric   NOT NULL DEFAULT 0,
    priznakvazby       integer   NOT NULL DEFAULT 0,
    duvodvazbyid       integer,
    stav               integer   NOT NULL,
    createdat          timestamp NOT NULL,
    createdby          integer   NOT NULL,
    lastmodifiedat     timestamp NOT NULL,
    lastmodifiedby     integer   NOT NULL,
    time_stamp         timestamp NOT NULL,
    PRIMARY KEY (mnozinovysubjektid, zakladnisubjektid)
);

-- relation subject -> subject
CREATE TABLE data.vazbasubjektsubjekt (
    vazbaid            integer   PRIMARY KEY,
    nadrizenysubjektid integer   NOT NULL,
    podrizenysubjektid integer   NOT NULL,
    typvazbyid         integer,
    vazbapodil         numeric   NOT NULL DEFAULT 0,
    poznamka           text,
    stav               integer   NOT NULL,
    createdat          timestamp NOT NULL,
    createdby          integer   NOT NULL,
    lastmodifiedat     timestamp NOT NULL,
    lastmodifiedby     integer   NOT NULL,
    time_stamp         timestamp NOT NULL
);

-- ---------------------------------------------------------------------------------------
-- Limits
-- ---------------------------------------------------------------------------------------

CREATE TABLE data.limit_def (
    limitid            integer   PRIMARY KEY,
    slozkaid           integer,
    suzelid            integer   NOT NULL,
    puzelid            integer   NOT NULL,
    druhlimituid       integer   NOT NULL,
    typangazovanostiid integer   NOT NULL,
    omezeni            numeric   NOT NULL,
    menaid             integer   NOT NULL,
    platnostod         timestamp NOT NULL,
    platnostdo         timestamp NOT NULL,
    validitamesice     integer   NOT NULL,
    maturitamesice     integer   NOT NULL,
    validitadatum      timestamp NOT NULL,
    maturitadatum      timestamp NOT NULL,
    exportovat         integer   NOT NULL,
    kontrolovat        integer   NOT NULL,
    defaultflag        integer   NOT NULL,
    stavid             integer   NOT NULL,
    createdat          timestamp NOT NULL,
    createdby          integer   NOT NULL,
    lastmodifiedat     timestamp NOT NULL,
    lastmodifiedby     integer   NOT NULL,
    time_stamp         timestamp NOT NULL
);

-- limit figures of the production systems per node (filled by the imports)
CREATE TABLE data.limitinfo (
    suzelid           integer   NOT NULL,
    produkcnisystemid integer   NOT NULL REFERENCES data.produkcnisystem,
    typlimituid       integer   REFERENCES data.typlimitu,
    limit_czk         numeric   NOT NULL DEFAULT 0,
    cc_czk            numeric   NOT NULL DEFAULT 0,
    nc_czk            numeric   NOT NULL DEFAULT 0,
    datum             timestamp NOT NULL
);
CREATE INDEX limitinfo_suzel_ix ON data.limitinfo (suzelid);

-- ---------------------------------------------------------------------------------------
-- Proposals, attachments
-- ---------------------------------------------------------------------------------------

CREATE TABLE data.navrhprvekms (
    navrhid            integer   PRIMARY KEY,
    akceid             integer   NOT NULL,
    mnozinovysubjektid integer   NOT NULL,
    zakladnisubjektid  integer   NOT NULL,
    autornazev         text,
    resitelnazev       text,
    stavid             integer   NOT NULL,
    poznamka           text,
    createdat          timestamp NOT NULL,
    createdby          integer   NOT NULL,
    lastmodifiedat     timestamp NOT NULL,
    lastmodifiedby     integer   NOT NULL,
    time_stamp         timestamp NOT NULL
);

CREATE TABLE data.navrhvazbass (
    navrhid            integer   PRIMARY KEY,
    akceid             integer   NOT NULL,
    vazbaid            integer,
    nadrazenysubjektid integer   NOT NULL,
    podrazenysubjektid integer   NOT NULL,
    typvazbyid         integer,
    podil              numeric   NOT NULL DEFAULT 0,
    autornazev         text,
    resitelnazev       text,
    autorid            integer,
    resitelid          integer,
    autorinfomail      text,
    stavid             integer   NOT NULL,
    poznamka           text,
    createdat          timestamp NOT NULL,
    createdby          integer   NOT NULL,
    lastmodifiedat     timestamp NOT NULL,
    lastmodifiedby     integer   NOT NULL,
    time_stamp         timestamp NOT NULL
);

CREATE TABLE data.priloha (
    prilohaid      integer   PRIMARY KEY,
    filestoreid    integer   NOT NULL,
    createdbyname  text      NOT NULL,
    removedby      integer,
    removedbyname  text,
    removedat      timestamp,
    status         integer   NOT NULL,
    createdat      timestamp NOT NULL,
    createdby      integer   NOT NULL,
    lastmodifiedat timestamp NOT NULL,
    lastmodifiedby integer   NOT NULL,
    time_stamp     timestamp NOT NULL
);

CREATE TABLE data.mnozinovysubjektpriloha (
    mnozinovysubjektprilohaid integer   PRIMARY KEY,
    subjektid                 integer   NOT NULL,
    prilohaid                 integer   NOT NULL,
    status                    integer   NOT NULL,
    createdat                 timestamp NOT NULL,
    createdby                 integer   NOT NULL,
    lastmodifiedat            timestamp NOT NULL,
    lastmodifiedby            integer   NOT NULL,
    time_stamp                timestamp NOT NULL
);

-- ---------------------------------------------------------------------------------------
-- Views, one per OBJ_TYPE
-- ---------------------------------------------------------------------------------------

CREATE VIEW public.suzel AS
    SELECT suzelid, suzeltypid, localid
      FROM data.suzel;

CREATE VIEW public.zakladnisubjekt AS
    SELECT z.localid, u.suzelid, u.suzeltypid,
           z.code, z.nazev, z.infoklientid, z.tscode, z.midascode, z.coconutcode,
           z.datumnarozeni, z.jmeno, z.prijmeni, z.firma, z.rc, z.ico, z.swift,
           z.corporateflag, z.stav,
           z.createdat, z.createdby, z.lastmodifiedat, z.lastmodifiedby, z.time_stamp
      FROM data.zakladnisubjekt z
      JOIN data.suzel u ON u.suzeltypid = 1 AND u.localid = z.localid;

CREATE VIEW public.mnozinovysubjekt AS
    SELECT m.localid, u.suzelid, u.suzeltypid,
           m.code, m.typmnozinyid, m.nazev, m.countryofriskid, m.gamsfingerid,
           m.primarycarelpam, m.primarycarerm, m.primarycarera,
           m.coconutcode, m.managername, m.poznamka,
           m.tigertype, m.ratingmodel, m.approvedrating, m.ratingapprovaldate,
           m.nekonzistentni, m.kotovany, m.stav,
           m.createdat, m.createdby, m.lastmodifiedat, m.lastmodifiedby, m.time_stamp
      FROM data.mnozinovysubjekt m
      JOIN data.suzel u ON u.suzeltypid = 3 AND u.localid = m.localid;

CREATE VIEW public.essk AS
    SELECT ms.*
      FROM public.mnozinovysubjekt ms
      JOIN data.typmnoziny t ON t.typmnozinyid = ms.typmnozinyid
     WHERE t.code = 'ESSK';

CREATE VIEW public.mnozinovysubjektvazba AS
    SELECT mnozinovysubjektid, zakladnisubjektid, silavazby, priznakvazby, duvodvazbyid, stav,
           createdat, createdby, lastmodifiedat, lastmodifiedby, time_stamp
      FROM data.mnozinovysubjektvazba;

-- one row per member link: LOCALID = the member subject
CREATE VIEW public.mnozinovysubjektpotomek AS
    SELECT v.zakladnisubjektid AS localid, z.nazev,
           v.mnozinovysubjektid, m.typmnozinyid,
           v.silavazby, v.priznakvazby, v.duvodvazbyid, v.stav
      FROM data.mnozinovysubjektvazba v
      JOIN data.mnozinovysubjekt m ON m.localid = v.mnozinovysubjektid
      LEFT JOIN data.zakladnisubjekt z ON z.localid = v.zakladnisubjektid;

CREATE VIEW public.vazbasubjektsubjekt AS
    SELECT vazbaid, nadrizenysubjektid, podrizenysubjektid, typvazbyid, vazbapodil, poznamka, stav,
           createdat, createdby, lastmodifiedat, lastmodifiedby, time_stamp
      FROM data.vazbasubjektsubjekt;

CREATE VIEW public.typmnoziny AS
    SELECT typmnozinyid, code, nazev, stav FROM data.typmnoziny;

CREATE VIEW public.typvazbyss AS
    SELECT typvazbyssid, duvodvazbymsid, code, nazev, stav FROM data.typvazbyss;

CREATE VIEW public.duvodvazbyms AS
    SELECT duvodvazbymsid, typmnozinyid, code, nazev, stav FROM data.duvodvazbyms;

CREATE VIEW public.country AS
    SELECT countryid, code, nazev, stav FROM data.country;

CREATE VIEW public.gamsfinger AS
    SELECT gamsfingerid, code, nazev, stav FROM data.gamsfinger;

CREATE VIEW public.typlimitu AS
    SELECT typlimituid, code, nazev, stav FROM data.typlimitu;

CREATE VIEW public.produkcnisystem AS
    SELECT produkcnisystemid, code, nazev, wsadresa, wsuzivatel, wsheslo,
           lastbusinessimport, lastinvolvementimport, lastinvolvementloadid, stav
      FROM data.produkcnisystem;

CREATE VIEW public.systemovainformace AS
    SELECT systemovainformaceid, code, value, stav FROM data.systemovainformace;

-- LIMIT is a reserved word in PostgreSQL: the view is "limit" (sys_pkg.openview quotes it)
CREATE VIEW public."limit" AS
    SELECT limitid, slozkaid, suzelid, puzelid, druhlimituid, typangazovanostiid, omezeni, menaid,
           platnostod, platnostdo, validitamesice, maturitamesice, validitadatum, maturitadatum,
           exportovat, kontrolovat, defaultflag, stavid,
           createdat, createdby, lastmodifiedat, lastmodifiedby, time_stamp
      FROM data.limit_def;

CREATE VIEW public.navrhprvekms AS
    SELECT n.navrhid, n.akceid, n.mnozinovysubjektid, n.zakladnisubjektid,
           m.nazev AS mnozinovysubjektnazev, z.nazev AS zakladnisubjektnazev,
           n.autornazev, n.resitelnazev, n.stavid, n.poznamka,
           n.createdat, n.createdby, n.lastmodifiedat, n.lastmodifiedby, n.time_stamp
      FROM data.navrhprvekms n
      LEFT JOIN data.mnozinovysubjekt m ON m.localid = n.mnozinovysubjektid
      LEFT JOIN data.zakladnisubjekt z ON z.localid = n.zakladnisubjektid;

CREATE VIEW public.navrhvazbass AS
    SELECT n.navrhid, n.akceid, n.vazbaid,
           n.nadrazenysubjektid, zn.nazev AS nadrazenysubjektnazev,
           n.podrazenysubjektid, zp.nazev AS podrazenysubjektnazev,
           n.typvazbyid, n.podil, n.autornazev, n.resitelnazev, n.autorid, n.resitelid,
           n.autorinfomail, n.stavid, n.poznamka,
           n.createdat, n.createdby, n.lastmodifiedat, n.lastmodifiedby, n.time_stamp
      FROM data.navrhvazbass n
      LEFT JOIN data.zakladnisubjekt zn ON zn.localid = n.nadrazenysubjektid
      LEFT JOIN data.zakladnisubjekt zp ON zp.localid = n.podrazenysubjektid;

CREATE VIEW public.priloha AS
    SELECT prilohaid, filestoreid, createdbyname, removedby, removedbyname, removedat, status,
           createdat, createdby, lastmodifiedat, lastmodifiedby, time_stamp
      FROM data.priloha;

CREATE VIEW public.mnozinovysubjektpriloha AS
    SELECT mnozinovysubjektprilohaid, subjektid, prilohaid, status,
           createdat, createdby, lastmodifiedat, lastmodifiedby, time_stamp
      FROM data.mnozinovysubjektpriloha;

-- ---------------------------------------------------------------------------------------
-- SYS_PKG
-- ---------------------------------------------------------------------------------------

CREATE SCHEMA sys_pkg;

-- SELECT * FROM <aobjekt> [WHERE apodminka] [ORDER BY arazeni]
-- aobjekt is a view name of schema public; apodminka and arazeni are SQL text.
CREATE FUNCTION sys_pkg.openview(aobjekt text, apodminka text, arazeni text, OUT io_cursor refcursor)
LANGUAGE plpgsql AS $$
DECLARE
    v_sql text;
BEGIN
    v_sql := format('SELECT * FROM public.%I', lower(btrim(aobjekt)));
    IF coalesce(btrim(apodminka), '') <> '' THEN
        v_sql := v_sql || ' WHERE ' || apodminka;
    END IF;
    IF coalesce(btrim(arazeni), '') <> '' THEN
        v_sql := v_sql || ' ORDER BY ' || arazeni;
    END IF;
    OPEN io_cursor FOR EXECUTE v_sql;
END;
$$;

-- ---------------------------------------------------------------------------------------
-- MNOZINOVY_SUBJEKT_PKG
-- ---------------------------------------------------------------------------------------

CREATE SCHEMA mnozinovy_subjekt_pkg;

-- MnozinovySubjekt.Ulozit (+ SUzel: AUZELID, + DbData: user and the three dates)
CREATE FUNCTION mnozinovy_subjekt_pkg.ulozit(
    INOUT asubjektid       integer,
    INOUT acode            text,
    atypmnozinyid          integer,
    acountryofriskid       integer,
    agamsfingerid          integer,
    anazev                 text,
    acoconutcode           text,
    amanagername           text,
    astav                  integer,
    aprimarycarelpam       integer,
    aprimarycarerm         integer,
    aprimarycarera         integer,
    apoznamka              text,
    INOUT auzelid          integer,
    auserid                integer,
    INOUT atimestamp       timestamp,
    INOUT acreatedat       timestamp,
    INOUT alastmodifiedat  timestamp)
LANGUAGE plpgsql AS $$
DECLARE
    v_now timestamp := clock_timestamp();
    v_old timestamp := atimestamp;     -- the TIME_STAMP the caller holds
BEGIN
    IF coalesce(asubjektid, 0) = 0 THEN
        asubjektid := nextval('data.subjekt_seq');
        IF coalesce(acode, '') = '' THEN
            acode := 'G' || lpad(nextval('data.mnozina_kod_seq')::text, 6, '0');
        END IF;
        INSERT INTO data.mnozinovysubjekt (
            localid, code, typmnozinyid, countryofriskid, gamsfingerid, nazev, coconutcode,
            managername, stav, primarycarelpam, primarycarerm, primarycarera, poznamka,
            createdat, createdby, lastmodifiedat, lastmodifiedby, time_stamp)
        VALUES (
            asubjektid, acode, atypmnozinyid, nullif(acountryofriskid, 0), nullif(agamsfingerid, 0),
            anazev, acoconutcode, amanagername, coalesce(astav, 1),
            aprimarycarelpam, aprimarycarerm, aprimarycarera, apoznamka,
            v_now, auserid, v_now, auserid, v_now)
        RETURNING createdat, lastmodifiedat, time_stamp INTO acreatedat, alastmodifiedat, atimestamp;
        auzelid := nextval('data.suzel_seq');
        INSERT INTO data.suzel (suzelid, suzeltypid, localid) VALUES (auzelid, 3, asubjektid);
    ELSE
        UPDATE data.mnozinovysubjekt m SET
            code            = coalesce(nullif(acode, ''), m.code),
            typmnozinyid    = atypmnozinyid,
            countryofriskid = nullif(acountryofriskid, 0),
            gamsfingerid    = nullif(agamsfingerid, 0),
            nazev           = anazev,
            coconutcode     = acoconutcode,
            managername     = amanagername,
            stav            = astav,
            primarycarelpam = aprimarycarelpam,
            primarycarerm   = aprimarycarerm,
            primarycarera   = aprimarycarera,
            poznamka        = apoznamka,
            lastmodifiedat  = v_now,
            lastmodifiedby  = auserid,
            time_stamp      = v_now
         WHERE m.localid = asubjektid
           AND m.time_stamp = atimestamp
        RETURNING m.code, m.createdat, m.lastmodifiedat, m.time_stamp
             INTO acode, acreatedat, alastmodifiedat, atimestamp;
        IF NOT FOUND THEN
            RAISE EXCEPTION 'MNOZINOVYSUBJEKT % was changed or removed by another user (TIME_STAMP %)',
                asubjektid, v_old;
        END IF;
        SELECT u.suzelid INTO auzelid FROM data.suzel u WHERE u.suzeltypid = 3 AND u.localid = asubjektid;
        IF auzelid IS NULL THEN
            auzelid := nextval('data.suzel_seq');
            INSERT INTO data.suzel (suzelid, suzeltypid, localid) VALUES (auzelid, 3, asubjektid);
        END IF;
    END IF;
END;
$$;

-- MnozinovySubjektVazba.Ulozit: key = group id + subject id
CREATE FUNCTION mnozinovy_subjekt_pkg.ulozitvazbu(
    amnozinovysubjektid    integer,
    azakladnisubjektid     integer,
    asilavazby             numeric,
    apriznakvazby          integer,
    aduvodvazbyid          integer,
    astav                  integer,
    auserid                integer,
    INOUT atimestamp       timestamp,
    INOUT acreatedat       timestamp,
    INOUT alastmodifiedat  timestamp)
LANGUAGE plpgsql AS $$
DECLARE
    v_now timestamp := clock_timestamp();
    v_old timestamp := atimestamp;     -- the TIME_STAMP the caller holds
BEGIN
    IF NOT EXISTS (SELECT 1 FROM data.mnozinovysubjektvazba v
                    WHERE v.mnozinovysubjektid = amnozinovysubjektid
                      AND v.zakladnisubjektid = azakladnisubjektid) THEN
        INSERT INTO data.mnozinovysubjektvazba (
            mnozinovysubjektid, zakladnisubjektid, silavazby, priznakvazby, duvodvazbyid, stav,
            createdat, createdby, lastmodifiedat, lastmodifiedby, time_stamp)
        VALUES (
            amnozinovysubjektid, azakladnisubjektid, coalesce(asilavazby, 0), coalesce(apriznakvazby, 0),
            nullif(aduvodvazbyid, 0), coalesce(astav, 1),
            v_now, auserid, v_now, auserid, v_now)
        RETURNING createdat, lastmodifiedat, time_stamp INTO acreatedat, alastmodifiedat, atimestamp;
    ELSE
        UPDATE data.mnozinovysubjektvazba v SET
            silavazby      = coalesce(asilavazby, 0),
            priznakvazby   = coalesce(apriznakvazby, 0),
            duvodvazbyid   = nullif(aduvodvazbyid, 0),
            stav           = astav,
            lastmodifiedat = v_now,
            lastmodifiedby = auserid,
            time_stamp     = v_now
         WHERE v.mnozinovysubjektid = amnozinovysubjektid
           AND v.zakladnisubjektid = azakladnisubjektid
           AND v.time_stamp = atimestamp
        RETURNING v.createdat, v.lastmodifiedat, v.time_stamp INTO acreatedat, alastmodifiedat, atimestamp;
        IF NOT FOUND THEN
            RAISE EXCEPTION 'MNOZINOVYSUBJEKTVAZBA %/% was changed by another user (TIME_STAMP %)',
                amnozinovysubjektid, azakladnisubjektid, v_old;
        END IF;
    END IF;
END;
$$;

-- ---------------------------------------------------------------------------------------
-- ZAKLADNI_SUBJEKT_PKG
-- ---------------------------------------------------------------------------------------

CREATE SCHEMA zakladni_subjekt_pkg;

-- ZakladniSubjekt.Ulozit; the code/identifier arguments the caller leaves null keep their value
CREATE FUNCTION zakladni_subjekt_pkg.ulozit(
    INOUT asubjektid       integer,
    acode                  text,
    anazev                 text,
    ainfoklientid          integer,
    atscode                text,
    amidascode             text,
    acoconutcode           text,
    adatumnarozeni         text,
    ajmeno                 text,
    aprijmeni              text,
    afirma                 text,
    arc                    text,
    aico                   text,
    aswift                 text,
    astav                  integer,
    INOUT auzelid          integer,
    auserid                integer,
    INOUT atimestamp       timestamp,
    INOUT acreatedat       timestamp,
    INOUT alastmodifiedat  timestamp)
LANGUAGE plpgsql AS $$
DECLARE
    v_now timestamp := clock_timestamp();
    v_old timestamp := atimestamp;     -- the TIME_STAMP the caller holds
BEGIN
    IF coalesce(asubjektid, 0) = 0 THEN
        asubjektid := nextval('data.subjekt_seq');
        INSERT INTO data.zakladnisubjekt (
            localid, code, nazev, infoklientid, tscode, midascode, coconutcode, datumnarozeni,
            jmeno, prijmeni, firma, rc, ico, swift, stav,
            createdat, createdby, lastmodifiedat, lastmodifiedby, time_stamp)
        VALUES (
            asubjektid, acode, coalesce(anazev, ''), ainfoklientid, atscode, amidascode, acoconutcode,
            adatumnarozeni, ajmeno, aprijmeni, afirma, arc, aico, aswift, coalesce(astav, 1),
            v_now, auserid, v_now, auserid, v_now)
        RETURNING createdat, lastmodifiedat, time_stamp INTO acreatedat, alastmodifiedat, atimestamp;
        auzelid := nextval('data.suzel_seq');
        INSERT INTO data.suzel (suzelid, suzeltypid, localid) VALUES (auzelid, 1, asubjektid);
    ELSE
        UPDATE data.zakladnisubjekt z SET
            code           = coalesce(acode, z.code),
            nazev          = coalesce(anazev, z.nazev),
            infoklientid   = coalesce(ainfoklientid, z.infoklientid),
            tscode         = coalesce(atscode, z.tscode),
            midascode      = coalesce(amidascode, z.midascode),
            coconutcode    = coalesce(acoconutcode, z.coconutcode),
            datumnarozeni  = coalesce(adatumnarozeni, z.datumnarozeni),
            jmeno          = coalesce(ajmeno, z.jmeno),
            prijmeni       = coalesce(aprijmeni, z.prijmeni),
            firma          = coalesce(afirma, z.firma),
            rc             = coalesce(arc, z.rc),
            ico            = coalesce(aico, z.ico),
            swift          = coalesce(aswift, z.swift),
            stav           = coalesce(astav, z.stav),
            lastmodifiedat = v_now,
            lastmodifiedby = auserid,
            time_stamp     = v_now
         WHERE z.localid = asubjektid
           AND z.time_stamp = atimestamp
        RETURNING z.createdat, z.lastmodifiedat, z.time_stamp INTO acreatedat, alastmodifiedat, atimestamp;
        IF NOT FOUND THEN
            RAISE EXCEPTION 'ZAKLADNISUBJEKT % was changed or removed by another user (TIME_STAMP %)',
                asubjektid, v_old;
        END IF;
        SELECT u.suzelid INTO auzelid FROM data.suzel u WHERE u.suzeltypid = 1 AND u.localid = asubjektid;
        IF auzelid IS NULL THEN
            auzelid := nextval('data.suzel_seq');
            INSERT INTO data.suzel (suzelid, suzeltypid, localid) VALUES (auzelid, 1, asubjektid);
        END IF;
    END IF;
END;
$$;

-- ---------------------------------------------------------------------------------------
-- VAZBA_SUBJEKT_SUBJEKT_PKG
-- ---------------------------------------------------------------------------------------

CREATE SCHEMA vazba_subjekt_subjekt_pkg;

CREATE FUNCTION vazba_subjekt_subjekt_pkg.ulozit(
    INOUT avazbaid         integer,
    anadrizenysubjektid    integer,
    apodrizenysubjektid    integer,
    atypvazbyid            integer,
    avazbapodil            numeric,
    astav                  integer,
    apoznamka              text,
    auserid                integer,
    INOUT atimestamp       timestamp,
    INOUT acreatedat       timestamp,
    INOUT alastmodifiedat  timestamp)
LANGUAGE plpgsql AS $$
DECLARE
    v_now timestamp := clock_timestamp();
    v_old timestamp := atimestamp;     -- the TIME_STAMP the caller holds
BEGIN
    IF coalesce(avazbaid, 0) = 0 THEN
        avazbaid := nextval('data.vazba_seq');
        INSERT INTO data.vazbasubjektsubjekt (
            vazbaid, nadrizenysubjektid, podrizenysubjektid, typvazbyid, vazbapodil, poznamka, stav,
            createdat, createdby, lastmodifiedat, lastmodifiedby, time_stamp)
        VALUES (
            avazbaid, anadrizenysubjektid, apodrizenysubjektid, nullif(atypvazbyid, 0),
            coalesce(avazbapodil, 0), apoznamka, coalesce(astav, 1),
            v_now, auserid, v_now, auserid, v_now)
        RETURNING createdat, lastmodifiedat, time_stamp INTO acreatedat, alastmodifiedat, atimestamp;
    ELSE
        UPDATE data.vazbasubjektsubjekt v SET
            nadrizenysubjektid = anadrizenysubjektid,
            podrizenysubjektid = apodrizenysubjektid,
            typvazbyid         = nullif(atypvazbyid, 0),
            vazbapodil         = coalesce(avazbapodil, 0),
            poznamka           = apoznamka,
            stav               = astav,
            lastmodifiedat     = v_now,
            lastmodifiedby     = auserid,
            time_stamp         = v_now
         WHERE v.vazbaid = avazbaid
           AND v.time_stamp = atimestamp
        RETURNING v.createdat, v.lastmodifiedat, v.time_stamp INTO acreatedat, alastmodifiedat, atimestamp;
        IF NOT FOUND THEN
            RAISE EXCEPTION 'VAZBASUBJEKTSUBJEKT % was changed or removed by another user (TIME_STAMP %)',
                avazbaid, v_old;
        END IF;
    END IF;
END;
$$;

-- the active relations between active members of the group
CREATE FUNCTION vazba_subjekt_subjekt_pkg.vratitseznammnozinovysubjekt(
    amnozinovysubjektid integer, OUT io_cursor refcursor)
LANGUAGE plpgsql AS $$
BEGIN
    OPEN io_cursor FOR
        SELECT v.*
          FROM public.vazbasubjektsubjekt v
         WHERE v.stav = 1
           AND v.nadrizenysubjektid IN (SELECT c.zakladnisubjektid FROM data.mnozinovysubjektvazba c
                                         WHERE c.mnozinovysubjektid = amnozinovysubjektid AND c.stav = 1)
           AND v.podrizenysubjektid IN (SELECT c.zakladnisubjektid FROM data.mnozinovysubjektvazba c
                                         WHERE c.mnozinovysubjektid = amnozinovysubjektid AND c.stav = 1)
         ORDER BY v.vazbaid;
END;
$$;

-- ---------------------------------------------------------------------------------------
-- LIMIT_PKG
-- ---------------------------------------------------------------------------------------

CREATE SCHEMA limit_pkg;

CREATE FUNCTION limit_pkg.ulozit(
    INOUT alimitid         integer,
    aslozkaid              integer,
    asuzelid               integer,
    apuzelid               integer,
    adruhlimituid          integer,
    atypangazovanostiid    integer,
    aomezeni               numeric,
    amenaid                integer,
    aplatnostod            timestamp,
    aplatnostdo            timestamp,
    avaliditamesice        integer,
    amaturitamesice        integer,
    avaliditadatum         timestamp,
    amaturitadatum         timestamp,
    aexportovat            integer,
    akontrolovat           integer,
    adefaultflag           integer,
    astavid                integer,
    auserid                integer,
    INOUT atimestamp       timestamp,
    INOUT acreatedat       timestamp,
    INOUT alastmodifiedat  timestamp)
LANGUAGE plpgsql AS $$
DECLARE
    v_now timestamp := clock_timestamp();
    v_old timestamp := atimestamp;     -- the TIME_STAMP the caller holds
BEGIN
    IF coalesce(alimitid, 0) = 0 THEN
        alimitid := nextval('data.limit_seq');
        INSERT INTO data.limit_def (
            limitid, slozkaid, suzelid, puzelid, druhlimituid, typangazovanostiid, omezeni, menaid,
            platnostod, platnostdo, validitamesice, maturitamesice, validitadatum, maturitadatum,
            exportovat, kontrolovat, defaultflag, stavid,
            createdat, createdby, lastmodifiedat, lastmodifiedby, time_stamp)
        VALUES (
            alimitid, nullif(aslozkaid, 0), asuzelid, apuzelid, adruhlimituid, atypangazovanostiid,
            aomezeni, amenaid, aplatnostod, aplatnostdo, avaliditamesice, amaturitamesice,
            avaliditadatum, amaturitadatum, aexportovat, akontrolovat, adefaultflag, astavid,
            v_now, auserid, v_now, auserid, v_now)
        RETURNING createdat, lastmodifiedat, time_stamp INTO acreatedat, alastmodifiedat, atimestamp;
    ELSE
        UPDATE data.limit_def l SET
            slozkaid           = nullif(aslozkaid, 0),
            suzelid            = asuzelid,
            puzelid            = apuzelid,
            druhlimituid       = adruhlimituid,
            typangazovanostiid = atypangazovanostiid,
            omezeni            = aomezeni,
            menaid             = amenaid,
            platnostod         = aplatnostod,
            platnostdo         = aplatnostdo,
            validitamesice     = avaliditamesice,
            maturitamesice     = amaturitamesice,
            validitadatum      = avaliditadatum,
            maturitadatum      = amaturitadatum,
            exportovat         = aexportovat,
            kontrolovat        = akontrolovat,
            defaultflag        = adefaultflag,
            stavid             = astavid,
            lastmodifiedat     = v_now,
            lastmodifiedby     = auserid,
            time_stamp         = v_now
         WHERE l.limitid = alimitid
           AND l.time_stamp = atimestamp
        RETURNING l.createdat, l.lastmodifiedat, l.time_stamp INTO acreatedat, alastmodifiedat, atimestamp;
        IF NOT FOUND THEN
            RAISE EXCEPTION 'LIMIT % was changed or removed by another user (TIME_STAMP %)',
                alimitid, v_old;
        END IF;
    END IF;
END;
$$;

-- limit figures of the production systems for the node of a subject
CREATE FUNCTION limit_pkg.subjektlimitinfo(asubjektid integer, OUT io_cursor refcursor)
LANGUAGE plpgsql AS $$
BEGIN
    OPEN io_cursor FOR
        SELECT i.produkcnisystemid, i.typlimituid, i.limit_czk, i.cc_czk, i.nc_czk, i.datum
          FROM data.limitinfo i
          JOIN data.suzel u ON u.suzelid = i.suzelid
         WHERE u.suzeltypid = 1 AND u.localid = asubjektid
         ORDER BY i.produkcnisystemid, i.typlimituid, i.datum;
END;
$$;

-- limit figures of the production systems for the node of a group
CREATE FUNCTION limit_pkg.mnozinalimitinfo(amnozinovysubjektid integer, OUT io_cursor refcursor)
LANGUAGE plpgsql AS $$
BEGIN
    OPEN io_cursor FOR
        SELECT i.produkcnisystemid, i.typlimituid, i.limit_czk, i.cc_czk, i.nc_czk, i.datum
          FROM data.limitinfo i
          JOIN data.suzel u ON u.suzelid = i.suzelid
         WHERE u.suzeltypid = 3 AND u.localid = amnozinovysubjektid
         ORDER BY i.produkcnisystemid, i.typlimituid, i.datum;
END;
$$;

-- ---------------------------------------------------------------------------------------
-- NAVRH_PRVEK_MS_PKG
-- ---------------------------------------------------------------------------------------

CREATE SCHEMA navrh_prvek_ms_pkg;

CREATE FUNCTION navrh_prvek_ms_pkg.ulozit(
    INOUT anavrhid         integer,
    aakceid                integer,
    amnozinovysubjektid    integer,
    azakladnisubjektid     integer,
    aautornazev            text,
    aresitelnazev          text,
    astavid                integer,
    apoznamka              text,
    auserid                integer,
    INOUT atimestamp       timestamp,
    INOUT acreatedat       timestamp,
    INOUT alastmodifiedat  timestamp)
LANGUAGE plpgsql AS $$
DECLARE
    v_now timestamp := clock_timestamp();
    v_old timestamp := atimestamp;     -- the TIME_STAMP the caller holds
BEGIN
    IF coalesce(anavrhid, 0) = 0 THEN
        anavrhid := nextval('data.navrh_prvek_ms_seq');
        INSERT INTO data.navrhprvekms (
            navrhid, akceid, mnozinovysubjektid, zakladnisubjektid, autornazev, resitelnazev,
            stavid, poznamka, createdat, createdby, lastmodifiedat, lastmodifiedby, time_stamp)
        VALUES (
            anavrhid, aakceid, amnozinovysubjektid, azakladnisubjektid, aautornazev, aresitelnazev,
            astavid, apoznamka, v_now, auserid, v_now, auserid, v_now)
        RETURNING createdat, lastmodifiedat, time_stamp INTO acreatedat, alastmodifiedat, atimestamp;
    ELSE
        UPDATE data.navrhprvekms n SET
            akceid             = aakceid,
            mnozinovysubjektid = amnozinovysubjektid,
            zakladnisubjektid  = azakladnisubjektid,
            autornazev         = aautornazev,
            resitelnazev       = aresitelnazev,
            stavid             = astavid,
            poznamka           = apoznamka,
            lastmodifiedat     = v_now,
            lastmodifiedby     = auserid,
            time_stamp         = v_now
         WHERE n.navrhid = anavrhid
           AND n.time_stamp = atimestamp
        RETURNING n.createdat, n.lastmodifiedat, n.time_stamp INTO acreatedat, alastmodifiedat, atimestamp;
        IF NOT FOUND THEN
            RAISE EXCEPTION 'NAVRHPRVEKMS % was changed or removed by another user (TIME_STAMP %)',
                anavrhid, v_old;
        END IF;
    END IF;
END;
$$;

-- ---------------------------------------------------------------------------------------
-- NAVRH_VAZBA_SS_PKG
-- ---------------------------------------------------------------------------------------

CREATE SCHEMA navrh_vazba_ss_pkg;

CREATE FUNCTION navrh_vazba_ss_pkg.ulozit(
    INOUT anavrhid         integer,
    aakceid                integer,
    avazbaid               integer,
    anadrazenysubjektid    integer,
    apodrazenysubjektid    integer,
    atypvazbyid            integer,
    apodil                 numeric,
    aautornazev            text,
    aresitelnazev          text,
    aautorid               integer,
    aresitelid             integer,
    aautorinfomail         text,
    astavid                integer,
    apoznamka              text,
    auserid                integer,
    INOUT atimestamp       timestamp,
    INOUT acreatedat       timestamp,
    INOUT alastmodifiedat  timestamp)
LANGUAGE plpgsql AS $$
DECLARE
    v_now timestamp := clock_timestamp();
    v_old timestamp := atimestamp;     -- the TIME_STAMP the caller holds
BEGIN
    IF coalesce(anavrhid, 0) = 0 THEN
        anavrhid := nextval('data.navrh_vazba_ss_seq');
        INSERT INTO data.navrhvazbass (
            navrhid, akceid, vazbaid, nadrazenysubjektid, podrazenysubjektid, typvazbyid, podil,
            autornazev, resitelnazev, autorid, resitelid, autorinfomail, stavid, poznamka,
            createdat, createdby, lastmodifiedat, lastmodifiedby, time_stamp)
        VALUES (
            anavrhid, aakceid, nullif(avazbaid, 0), anadrazenysubjektid, apodrazenysubjektid,
            nullif(atypvazbyid, 0), coalesce(apodil, 0), aautornazev, aresitelnazev,
            aautorid, aresitelid, aautorinfomail, astavid, apoznamka,
            v_now, auserid, v_now, auserid, v_now)
        RETURNING createdat, lastmodifiedat, time_stamp INTO acreatedat, alastmodifiedat, atimestamp;
    ELSE
        UPDATE data.navrhvazbass n SET
            akceid             = aakceid,
            vazbaid            = nullif(avazbaid, 0),
            nadrazenysubjektid = anadrazenysubjektid,
            podrazenysubjektid = apodrazenysubjektid,
            typvazbyid         = nullif(atypvazbyid, 0),
            podil              = coalesce(apodil, 0),
            autornazev         = aautornazev,
            resitelnazev       = aresitelnazev,
            autorid            = aautorid,
            resitelid          = aresitelid,
            autorinfomail      = aautorinfomail,
            stavid             = astavid,
            poznamka           = apoznamka,
            lastmodifiedat     = v_now,
            lastmodifiedby     = auserid,
            time_stamp         = v_now
         WHERE n.navrhid = anavrhid
           AND n.time_stamp = atimestamp
        RETURNING n.createdat, n.lastmodifiedat, n.time_stamp INTO acreatedat, alastmodifiedat, atimestamp;
        IF NOT FOUND THEN
            RAISE EXCEPTION 'NAVRHVAZBASS % was changed or removed by another user (TIME_STAMP %)',
                anavrhid, v_old;
        END IF;
    END IF;
END;
$$;

-- ---------------------------------------------------------------------------------------
-- PRILOHA_PKG
-- ---------------------------------------------------------------------------------------

CREATE SCHEMA priloha_pkg;

CREATE FUNCTION priloha_pkg.vytvorit(
    INOUT aprilohaid       integer,
    afilestoreid           integer,
    acreatedbyname         text,
    auserid                integer,
    INOUT atimestamp       timestamp,
    INOUT acreatedat       timestamp,
    INOUT alastmodifiedat  timestamp)
LANGUAGE plpgsql AS $$
DECLARE
    v_now timestamp := clock_timestamp();
    v_old timestamp := atimestamp;     -- the TIME_STAMP the caller holds
BEGIN
    IF coalesce(aprilohaid, 0) = 0 THEN
        aprilohaid := nextval('data.priloha_seq');
        INSERT INTO data.priloha (
            prilohaid, filestoreid, createdbyname, status,
            createdat, createdby, lastmodifiedat, lastmodifiedby, time_stamp)
        VALUES (
            aprilohaid, afilestoreid, coalesce(acreatedbyname, ''), 1,
            v_now, auserid, v_now, auserid, v_now)
        RETURNING createdat, lastmodifiedat, time_stamp INTO acreatedat, alastmodifiedat, atimestamp;
    ELSE
        UPDATE data.priloha p SET
            filestoreid    = afilestoreid,
            createdbyname  = coalesce(acreatedbyname, p.createdbyname),
            lastmodifiedat = v_now,
            lastmodifiedby = auserid,
            time_stamp     = v_now
         WHERE p.prilohaid = aprilohaid
           AND p.time_stamp = atimestamp
        RETURNING p.createdat, p.lastmodifiedat, p.time_stamp INTO acreatedat, alastmodifiedat, atimestamp;
        IF NOT FOUND THEN
            RAISE EXCEPTION 'PRILOHA % was changed or removed by another user (TIME_STAMP %)',
                aprilohaid, v_old;
        END IF;
    END IF;
END;
$$;

-- sets STATUS 0 and who/when/name removed it
CREATE FUNCTION priloha_pkg.zrusit(
    INOUT aprilohaid       integer,
    aremovedbyname         text,
    auserid                integer,
    INOUT atimestamp       timestamp,
    INOUT acreatedat       timestamp,
    INOUT alastmodifiedat  timestamp)
LANGUAGE plpgsql AS $$
DECLARE
    v_now timestamp := clock_timestamp();
    v_old timestamp := atimestamp;     -- the TIME_STAMP the caller holds
BEGIN
    UPDATE data.priloha p SET
        status         = 0,
        removedby      = auserid,
        removedat      = v_now,
        removedbyname  = aremovedbyname,
        lastmodifiedat = v_now,
        lastmodifiedby = auserid,
        time_stamp     = v_now
     WHERE p.prilohaid = aprilohaid
       AND p.time_stamp = atimestamp
    RETURNING p.createdat, p.lastmodifiedat, p.time_stamp INTO acreatedat, alastmodifiedat, atimestamp;
    IF NOT FOUND THEN
        RAISE EXCEPTION 'PRILOHA % was changed or removed by another user (TIME_STAMP %)',
            aprilohaid, v_old;
    END IF;
END;
$$;

-- ---------------------------------------------------------------------------------------
-- MNOZINOVY_SUBJEKT_PRILOHA_PKG
-- ---------------------------------------------------------------------------------------

CREATE SCHEMA mnozinovy_subjekt_priloha_pkg;

CREATE FUNCTION mnozinovy_subjekt_priloha_pkg.ulozit(
    INOUT amnozinovysubjektprilohaid integer,
    asubjektid             integer,
    aprilohaid             integer,
    astatus                integer,
    auserid                integer,
    INOUT atimestamp       timestamp,
    INOUT acreatedat       timestamp,
    INOUT alastmodifiedat  timestamp)
LANGUAGE plpgsql AS $$
DECLARE
    v_now timestamp := clock_timestamp();
    v_old timestamp := atimestamp;     -- the TIME_STAMP the caller holds
BEGIN
    IF coalesce(amnozinovysubjektprilohaid, 0) = 0 THEN
        amnozinovysubjektprilohaid := nextval('data.mnozinovy_subjekt_priloha_seq');
        INSERT INTO data.mnozinovysubjektpriloha (
            mnozinovysubjektprilohaid, subjektid, prilohaid, status,
            createdat, createdby, lastmodifiedat, lastmodifiedby, time_stamp)
        VALUES (
            amnozinovysubjektprilohaid, asubjektid, aprilohaid, coalesce(astatus, 1),
            v_now, auserid, v_now, auserid, v_now)
        RETURNING createdat, lastmodifiedat, time_stamp INTO acreatedat, alastmodifiedat, atimestamp;
    ELSE
        UPDATE data.mnozinovysubjektpriloha p SET
            subjektid      = asubjektid,
            prilohaid      = aprilohaid,
            status         = astatus,
            lastmodifiedat = v_now,
            lastmodifiedby = auserid,
            time_stamp     = v_now
         WHERE p.mnozinovysubjektprilohaid = amnozinovysubjektprilohaid
           AND p.time_stamp = atimestamp
        RETURNING p.createdat, p.lastmodifiedat, p.time_stamp INTO acreatedat, alastmodifiedat, atimestamp;
        IF NOT FOUND THEN
            RAISE EXCEPTION 'MNOZINOVYSUBJEKTPRILOHA % was changed or removed by another user (TIME_STAMP %)',
                amnozinovysubjektprilohaid, v_old;
        END IF;
    END IF;
END;
$$;

-- ---------------------------------------------------------------------------------------
-- PRODUKCNI_SYSTEM_PKG
-- ---------------------------------------------------------------------------------------

CREATE SCHEMA produkcni_system_pkg;

CREATE FUNCTION produkcni_system_pkg.updatelastbusinessimport(aprodukcnisystemid integer, adatum timestamp)
RETURNS void LANGUAGE sql AS $$
    UPDATE data.produkcnisystem SET lastbusinessimport = adatum WHERE produkcnisystemid = aprodukcnisystemid;
$$;

CREATE FUNCTION produkcni_system_pkg.updatelastinvolvementimport(aprodukcnisystemid integer, adatum timestamp)
RETURNS void LANGUAGE sql AS $$
    UPDATE data.produkcnisystem SET lastinvolvementimport = adatum WHERE produkcnisystemid = aprodukcnisystemid;
$$;

CREATE FUNCTION produkcni_system_pkg.updatelastinvolvementloadid(aprodukcnisystemid integer, aloadid integer)
RETURNS void LANGUAGE sql AS $$
    UPDATE data.produkcnisystem SET lastinvolvementloadid = aloadid WHERE produkcnisystemid = aprodukcnisystemid;
$$;

-- ---------------------------------------------------------------------------------------
-- Seed rows
-- ---------------------------------------------------------------------------------------

INSERT INTO data.typmnoziny (typmnozinyid, code, nazev, stav) VALUES
    (1, 'SUBGROUP', 'Podskupina', 1),
    (2, 'ESSK',     'Ekonomicky spjatá skupina klientů', 1);

INSERT INTO data.duvodvazbyms (duvodvazbymsid, typmnozinyid, code, nazev, stav) VALUES
    (1, 2, 'ECONOMICAL', 'Ekonomická závislost', 1),
    (2, 2, 'OWNERSHIP',  'Vlastnictví nebo ovládání', 1),
    (3, 2, 'VIADEPUTY',  'Propojení přes osobu ve vedení', 1),
    (4, 2, 'EDOUTOFGCC', 'Ekonomická závislost mimo skupinu', 1);

INSERT INTO data.typvazbyss (typvazbyssid, duvodvazbymsid, code, nazev, stav) VALUES
    ( 2, 2, 'OWNER',             'Vlastník', 1),
    ( 3, 3, 'PERSONAL',          'Personální propojení', 1),
    ( 4, 1, 'BUSINESS',          'Obchodní vztah', 1),
    ( 5, 3, 'EXECUTIVE',         'Výkonný ředitel', 1),
    ( 6, 2, 'VENTURER',          'Společník', 1),
    ( 7, 3, 'BOARDMEMBER',       'Člen představenstva', 1),
    ( 8, 3, 'BOARDHEAD',         'Předseda představenstva', 1),
    ( 9, 3, 'SUPERVISORYMEMBER', 'Člen dozorčí rady', 1),
    (10, 2, 'CONTROL',           'Ovládající osoba', 1),
    (11, 3, 'STATUTORY',         'Statutární orgán', 1),
    (12, 3, 'PROCURATION',       'Prokurista', 1),
    (13, 1, 'GUARANTEE',         'Ručitel', 1),
    (14, 1, 'CODEBTOR',          'Spoludlužník', 1);

INSERT INTO data.country (countryid, code, nazev, stav) VALUES
    (1, 'CZ', 'Česká republika', 1),
    (2, 'SK', 'Slovensko', 1),
    (3, 'DE', 'Německo', 1),
    (4, 'AT', 'Rakousko', 1);

INSERT INTO data.gamsfinger (gamsfingerid, code, nazev, stav) VALUES
    (1, 'CORP',   'Korporátní klient', 1),
    (2, 'SME',    'Malý a střední podnik', 1),
    (3, 'FI',     'Finanční instituce', 1),
    (4, 'PUBLIC', 'Veřejný sektor', 1);

INSERT INTO data.typlimitu (typlimituid, code, nazev, stav) VALUES
    (1, 'CREDIT',     'Úvěrový limit', 1),
    (2, 'TRADING',    'Obchodní limit', 1),
    (3, 'SETTLEMENT', 'Vypořádací limit', 1);

INSERT INTO data.produkcnisystem (produkcnisystemid, code, nazev, stav) VALUES
    (1, 'TS',   'Treasury systém', 1),
    (2, 'MR',   'Řízení tržních rizik', 1),
    (3, 'RB',   'Retailové bankovnictví', 1),
    (4, 'RL',   'Retailové úvěry', 1),
    (5, 'RLRE', 'Retailové úvěry na nemovitosti', 1),
    (6, 'RIN',  'Retailové investice', 1),
    (7, 'TF',   'Obchodní financování', 1);

INSERT INTO data.systemovainformace (systemovainformaceid, code, value, stav) VALUES
    (1, 'WEBSERVICES_TIMEOUT',          '100000', 1),
    (2, 'DB_MAX_FETCHED_ROWS',          '1000', 1),
    (3, 'RATE_CACHE_DURATION_IN_HOURS', '24', 1);

-- sample subjects (the Subject Directory stand-in knows the same LOCALIDs)
INSERT INTO data.zakladnisubjekt (
    localid, nazev, infoklientid, midascode, jmeno, prijmeni, firma, rc, ico, datumnarozeni,
    corporateflag, stav, createdat, createdby, lastmodifiedat, lastmodifiedby, time_stamp) VALUES
    (1001, 'Alfa Holding a.s.',   7001, NULL,    NULL,  NULL,    'Alfa Holding a.s.',   NULL,         '11111111', NULL,
     1, 1, localtimestamp, 0, localtimestamp, 0, localtimestamp),
    (1002, 'Beta Výroba s.r.o.',  7002, 'M1002', NULL,  NULL,    'Beta Výroba s.r.o.',  NULL,         '22222222', NULL,
     1, 1, localtimestamp, 0, localtimestamp, 0, localtimestamp),
    (1003, 'Gama Obchod s.r.o.',  7003, NULL,    NULL,  NULL,    'Gama Obchod s.r.o.',  NULL,         '33333333', NULL,
     1, 1, localtimestamp, 0, localtimestamp, 0, localtimestamp),
    (1004, 'Jan Novák',           7004, NULL,    'Jan', 'Novák', NULL,                  '7001011234', NULL,       '1970-01-01',
     0, 1, localtimestamp, 0, localtimestamp, 0, localtimestamp),
    (1005, 'Beta Původní s.r.o.', 7005, NULL,    NULL,  NULL,    'Beta Původní s.r.o.', NULL,         NULL,       NULL,
     1, 0, localtimestamp, 0, localtimestamp, 0, localtimestamp);

INSERT INTO data.suzel (suzelid, suzeltypid, localid) VALUES
    (101, 1, 1001),
    (102, 1, 1002),
    (103, 1, 1003),
    (104, 1, 1004),
    (105, 1, 1005);

-- limit figures of the production systems for the sample subjects
INSERT INTO data.limitinfo (suzelid, produkcnisystemid, typlimituid, limit_czk, cc_czk, nc_czk, datum) VALUES
    (101, 1, 1,    5000000, 1200000, 3800000, timestamp '2026-01-31'),
    (101, 3, NULL,  800000,  300000,  500000, timestamp '2026-01-31'),
    (102, 1, 2,    2000000,  500000, 1500000, timestamp '2026-01-31');
