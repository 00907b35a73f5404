/*
 * Stand-in for the native call engine (libVceBindings) that 001_BRIVOLIAVceBindings binds to.
 * The real SIP/media engine is not to be had; this small C library exports exactly the functions
 * VceBindingsPINVOKE declares, so the bindings and the app's Telephony/Core run off Windows.
 * It keeps engines, lines and calls; a line registers at once; calls ring then connect; hold,
 * mute, DTMF, transfer and disconnect change a call's state and fire the listener callbacks from
 * one worker thread, as the engine's own thread would. No audio.
 * In place of SIP, a registered line tells the PBX stand-in (stubs/pbx/Softphone.cs) at its first remote
 * that answers (the line config's host and port: the PBX's SipPort) about itself and its calls, one text
 * line per event over a local TCP socket: "REGISTER <extension>" once, then
 * "CALL <call id> <from-tag> <dialing|ringing|connected|ended> <in|out> <number> <name>" when a call starts
 * and whenever its state changes. The PBX answers "BYE <call id>" where it ends or moves the call (drop,
 * divert, transfer, conference), and the call ends as on a remote hang-up. No PBX listening: no messages.
 * Test hooks: vce_stub_IncomingCall (an incoming call arrives on a line) and vce_stub_AddAccount
 * (the credentials the stand-in's PBX accepts for an auth user; unknown users are accepted).
 */
#include <pthread.h>
#include <stdlib.h>
#include <string.h>
#include <stdio.h>
#include <stdarg.h>
#include <time.h>
#include <unistd.h>
#include <netdb.h>
#include <sys/socket.h>

#define EXPORT __attribute__((visibility("default")))

/* SWIG's callbacks into managed code: strings are made and exceptions are set through them. */
typedef char *(*StringCb)(const char *);
typedef void (*ExceptionCb)(const char *);
typedef void (*ExceptionArgCb)(const char *, const char *);
static StringCb str_cb;
static ExceptionCb app_exc_cb;
static ExceptionArgCb null_exc_cb;

EXPORT void SWIGRegisterStringCallback_VceBindings(StringCb cb) { str_cb = cb; }
EXPORT void SWIGRegisterExceptionCallbacks_VceBindings(ExceptionCb app) { app_exc_cb = app; }
EXPORT void SWIGRegisterExceptionArgumentCallbacks_VceBindings(ExceptionArgCb null_arg) { null_exc_cb = null_arg; }

static char *ret_str(const char *s) { return str_cb(s ? s : ""); }
static int null_arg(const void *p, const char *name) {
  if (p) return 0;
  null_exc_cb("null string", name);
  return 1;
}
static void set_str(char **field, const char *value) {
  if (null_arg(value, "value")) return;
  free(*field);
  *field = strdup(value);
}
static char *dup_or_empty(const char *s) { return strdup(s ? s : ""); }

enum { CS_INIT, CS_DIALING, CS_RINGING, CS_ACTIVE, CS_HELD_BY_ME, CS_HOLDING, CS_DISCONNECTED };
enum { QR_NONE, QR_POOR, QR_AVERAGE, QR_GOOD };
enum { LL_VERBOSE, LL_DEBUG, LL_INFO, LL_WARNING, LL_ERROR };

typedef struct { void (*write)(int, const char *); } LogSink;

typedef struct {
  int sip_port, busy_tone, echo_cancellation, echo_cancellation_tail, vad, trace_vce, trace_tnl;
  float mic_gain;
  char *user_agent;
} EngineConfig;

typedef struct { char **items; int count; } StringVector;
typedef struct { char *host; int port; } Remote;
typedef struct { Remote *items; int count; } RemotesVector;
typedef struct { int count; } DevicesVector;

typedef struct {
  char *name, *extension, *auth_user, *auth_password, *password;
  RemotesVector remotes;
  StringVector audio_codecs, ext_audio_codecs;
} LineConfig;

typedef struct {
  void (*on_incoming_call)(void *);
  void (*on_connection_state)(unsigned int);
  void (*on_registration_state)(unsigned int);
  void (*on_invalid_credentials)(void);
  void (*on_reprovisioning_request)(const char *);
} LineListener;

typedef struct {
  void (*on_state_change)(void *);
  void (*on_info_change)(void *);
} CallListener;

typedef struct { int status; unsigned int is_recovering, is_muted, is_transferring; } CallState;
typedef struct { char *call_id, *from_tag, *to_tag; } SipDialogInfo;
typedef struct { char *number, *name; SipDialogInfo *sip_dialog_info; } CallInfo;

typedef struct Engine { int id, initialized; EngineConfig cfg; LogSink *sink; char *capture, *playback; } Engine;
typedef struct Line { int id; Engine *engine; LineConfig cfg; LineListener *listener; int registered, pbx; } Line;
typedef struct Call {
  int id, incoming; Engine *engine; Line *line; CallListener *listener;
  CallState state; char *number, *name; SipDialogInfo dialog; char dtmf[64];
} Call;

/* Everything below is kept in one table under one lock; events find their objects by id, so an
 * object deleted from managed code before its event runs is simply skipped. */
#define MAX_OBJ 1024
static pthread_mutex_t mu = PTHREAD_MUTEX_INITIALIZER;
static pthread_cond_t cv = PTHREAD_COND_INITIALIZER;
enum { K_ENGINE = 1, K_LINE, K_CALL };
static void *objects[MAX_OBJ];
static int kinds[MAX_OBJ];
static int next_id = 1;

static int add_obj(void *o, int kind) {
  for (int i = 0; i < MAX_OBJ; i++) {
    int id = (next_id + i) % MAX_OBJ;
    if (id && !objects[id]) { objects[id] = o; kinds[id] = kind; next_id = id + 1; return id; }
  }
  return 0;
}
static void *obj(int id, int kind) { return kinds[id] == kind ? objects[id] : NULL; }

typedef struct { char user[128], password[128]; } Account;
static Account accounts[64];
static int account_count;

/* ---- events, run in due order on one worker thread ---- */
enum { EV_LINE_REGISTER, EV_LINE_UNREGISTER, EV_INCOMING, EV_CALL_STATE, EV_CALL_INFO };
typedef struct Event { long long due; int kind, id, arg; struct Event *next; } Event;
static Event *events;
static int worker_started;

static long long now_ms(void) {
  struct timespec ts;
  clock_gettime(CLOCK_MONOTONIC, &ts);
  return ts.tv_sec * 1000LL + ts.tv_nsec / 1000000;
}

static void *worker(void *unused);
static void remotes_copy(RemotesVector *to, const RemotesVector *from);
static void remotes_free(RemotesVector *v);

/* Call with mu held. */
static void post(int delay_ms, int kind, int id, int arg) {
  Event *e = calloc(1, sizeof *e), **p = &events;
  e->due = now_ms() + delay_ms; e->kind = kind; e->id = id; e->arg = arg;
  while (*p && (*p)->due <= e->due) p = &(*p)->next;
  e->next = *p; *p = e;
  if (!worker_started) {
    pthread_t t;
    pthread_create(&t, NULL, worker, NULL);
    pthread_detach(t);
    worker_started = 1;
  }
  pthread_cond_signal(&cv);
}

static void log_line(Engine *engine, int level, const char *fmt, ...) {
  char buf[512];
  va_list ap;
  va_start(ap, fmt);
  vsnprintf(buf, sizeof buf, fmt, ap);
  va_end(ap);
  if (engine && engine->sink && engine->sink->write) engine->sink->write(level, buf);
}

/* A log line made under the lock and written once it is released. */
typedef struct { LogSink *sink; int level; char text[512]; } Pending;
static void pending_line(Pending *p, Engine *engine, int level, const char *fmt, ...) {
  va_list ap;
  va_start(ap, fmt);
  vsnprintf(p->text, sizeof p->text, fmt, ap);
  va_end(ap);
  p->sink = engine ? engine->sink : NULL;
  p->level = level;
}
static void write_pending(Pending *p) { if (p->sink && p->sink->write) p->sink->write(p->level, p->text); }

static int account_ok(const char *user, const char *password) {
  for (int i = 0; i < account_count; i++)
    if (!strcmp(accounts[i].user, user)) return !strcmp(accounts[i].password, password);
  return 1;
}

/* ---- the link to the PBX stand-in: the line's socket (pbx, -1 when none); its reader closes it ---- */
/* Call with mu held. */
static void pbx_send(Line *l, const char *fmt, ...) {
  if (!l || l->pbx < 0) return;
  char buf[512];
  va_list ap;
  va_start(ap, fmt);
  int n = vsnprintf(buf, sizeof buf - 1, fmt, ap);
  va_end(ap);
  if (n > (int)sizeof buf - 2) n = sizeof buf - 2;
  buf[n++] = '\n';
  send(l->pbx, buf, n, MSG_NOSIGNAL);
}
static void pbx_close(Line *l) {
  if (l->pbx >= 0) shutdown(l->pbx, SHUT_RDWR);
  l->pbx = -1;
}
static void pbx_report(Call *c) {
  static const char *words[] = { "dialing", "dialing", "ringing", "connected", "connected", "connected", "ended" };
  pbx_send(c->line, "CALL %s %s %s %s %s %s", c->dialog.call_id, c->dialog.from_tag, words[c->state.status],
           c->incoming ? "in" : "out", c->number, c->name);
}

/* The first remote that takes a connection, or -1. Called without mu. */
static int pbx_connect(const RemotesVector *remotes) {
  for (int i = 0; i < remotes->count; i++) {
    char port[16];
    struct addrinfo hints = { .ai_family = AF_UNSPEC, .ai_socktype = SOCK_STREAM }, *found, *a;
    snprintf(port, sizeof port, "%d", remotes->items[i].port);
    if (getaddrinfo(remotes->items[i].host, port, &hints, &found)) continue;
    for (a = found; a; a = a->ai_next) {
      int fd = socket(a->ai_family, a->ai_socktype | SOCK_CLOEXEC, a->ai_protocol);
      if (fd >= 0 && !connect(fd, a->ai_addr, a->ai_addrlen)) { freeaddrinfo(found); return fd; }
      if (fd >= 0) close(fd);
    }
    freeaddrinfo(found);
  }
  return -1;
}

typedef struct { int line, fd; } PbxLink;
/* "BYE <call id>": the PBX ended the call; it ends here as on a remote hang-up. */
static void pbx_hangup(PbxLink link, const char *call_id) {
  Pending msg = {0};
  pthread_mutex_lock(&mu);
  for (int i = 0; i < MAX_OBJ; i++) {
    Call *c = obj(i, K_CALL);
    if (c && c->line && c->line->id == link.line && !strcmp(c->dialog.call_id, call_id) && c->state.status != CS_DISCONNECTED) {
      post(0, EV_CALL_STATE, c->id, CS_DISCONNECTED);
      pending_line(&msg, c->engine, LL_INFO, "Call %d (%s): the PBX hung up", c->id, c->number);
    }
  }
  pthread_mutex_unlock(&mu);
  write_pending(&msg);
}
static void *pbx_reader(void *arg) {
  PbxLink link = *(PbxLink *)arg;
  free(arg);
  char buf[512], *nl;
  size_t n = 0;
  ssize_t got;
  while ((got = recv(link.fd, buf + n, sizeof buf - 1 - n, 0)) > 0) {
    n += got;
    while ((nl = memchr(buf, '\n', n))) {
      *nl = 0;
      if (!strncmp(buf, "BYE ", 4)) pbx_hangup(link, buf + 4);
      n -= nl + 1 - buf;
      memmove(buf, nl + 1, n);
    }
    if (n == sizeof buf - 1) n = 0;   /* a line too long for any message is dropped */
  }
  pthread_mutex_lock(&mu);
  Line *l = obj(link.line, K_LINE);
  if (l && l->pbx == link.fd) l->pbx = -1;
  close(link.fd);
  pthread_mutex_unlock(&mu);
  return NULL;
}
/* Call with mu held: the line, if still registered and unlinked, takes the socket and tells the PBX. */
static void pbx_attach(int line_id, int fd) {
  Line *l = obj(line_id, K_LINE);
  PbxLink *link = malloc(sizeof *link);
  pthread_t t;
  if (!l || !l->registered || l->pbx >= 0 || !link) { close(fd); free(link); return; }
  l->pbx = fd;
  link->line = line_id; link->fd = fd;
  pthread_create(&t, NULL, pbx_reader, link);
  pthread_detach(t);
  pbx_send(l, "REGISTER %s", l->cfg.extension);
}

/* Called from the worker with mu held; the listener is called with mu released. */
static void run_event(Event *e) {
  void *o = obj(e->id, e->kind <= EV_LINE_UNREGISTER ? K_LINE : K_CALL);
  if (!o) return;
  if (e->kind == EV_LINE_REGISTER || e->kind == EV_LINE_UNREGISTER) {
    Line *line = o;
    LineListener l = line->listener ? *line->listener : (LineListener){0};
    int connected = line->cfg.remotes.count > 0;
    int ok = connected && account_ok(line->cfg.auth_user, line->cfg.auth_password);
    int reg = e->kind == EV_LINE_REGISTER && ok;
    line->registered = reg;
    RemotesVector remotes = {0};
    if (!reg) pbx_close(line);
    else if (line->pbx < 0) remotes_copy(&remotes, &line->cfg.remotes);
    Pending msg;
    pending_line(&msg, line->engine, LL_INFO, "Line %s: connected=%d registered=%d", line->cfg.extension, connected, reg);
    pthread_mutex_unlock(&mu);
    int fd = pbx_connect(&remotes);   /* before the app hears of it, so the PBX knows the line first */
    remotes_free(&remotes);
    if (fd >= 0) {
      pthread_mutex_lock(&mu);
      pbx_attach(e->id, fd);
      pthread_mutex_unlock(&mu);
    }
    write_pending(&msg);
    if (e->kind == EV_LINE_REGISTER && l.on_connection_state) l.on_connection_state(connected);
    if (e->kind == EV_LINE_REGISTER && connected && !ok) { if (l.on_invalid_credentials) l.on_invalid_credentials(); }
    else if (l.on_registration_state) l.on_registration_state(reg);
    pthread_mutex_lock(&mu);
  } else if (e->kind == EV_INCOMING) {
    Call *call = o;
    LineListener l = call->line && call->line->listener ? *call->line->listener : (LineListener){0};
    pbx_report(call);
    pthread_mutex_unlock(&mu);
    if (l.on_incoming_call) l.on_incoming_call(call);
    pthread_mutex_lock(&mu);
  } else {
    Call *call = o;
    Pending msg = {0};
    if (e->kind == EV_CALL_STATE) {
      if (call->state.status == CS_DISCONNECTED) return;
      int before = call->state.status;
      if (e->arg >= 0) call->state.status = e->arg;
      if (call->state.status != before) pbx_report(call);
      if (call->state.status == CS_DISCONNECTED) call->state.is_transferring = 0;
      pending_line(&msg, call->engine, LL_DEBUG, "Call %d (%s): status=%d muted=%d", call->id, call->number,
               call->state.status, call->state.is_muted);
    }
    CallListener l = call->listener ? *call->listener : (CallListener){0};
    CallState st = call->state;
    CallInfo info = { dup_or_empty(call->number), dup_or_empty(call->name), NULL };
    SipDialogInfo dialog = { dup_or_empty(call->dialog.call_id), dup_or_empty(call->dialog.from_tag), dup_or_empty(call->dialog.to_tag) };
    info.sip_dialog_info = &dialog;
    pthread_mutex_unlock(&mu);
    write_pending(&msg);
    if (e->kind == EV_CALL_STATE && l.on_state_change) l.on_state_change(&st);
    if (e->kind == EV_CALL_INFO && l.on_info_change) l.on_info_change(&info);
    free(info.number); free(info.name); free(dialog.call_id); free(dialog.from_tag); free(dialog.to_tag);
    pthread_mutex_lock(&mu);
  }
}

static void *worker(void *unused) {
  pthread_mutex_lock(&mu);
  for (;;) {
    if (!events) { pthread_cond_wait(&cv, &mu); continue; }
    long long wait = events->due - now_ms();
    if (wait > 0) {
      struct timespec ts;
      clock_gettime(CLOCK_REALTIME, &ts);
      ts.tv_sec += wait / 1000; ts.tv_nsec += (wait % 1000) * 1000000;
      if (ts.tv_nsec >= 1000000000) { ts.tv_sec++; ts.tv_nsec -= 1000000000; }
      pthread_cond_timedwait(&cv, &mu, &ts);
      continue;
    }
    Event *e = events;
    events = e->next;
    run_event(e);
    free(e);
  }
  return NULL;
}

/* ---- LogSink ---- */
EXPORT void *CSharp_new_LogSink(void) { return calloc(1, sizeof(LogSink)); }
EXPORT void CSharp_delete_LogSink(LogSink *s) { free(s); }
EXPORT void CSharp_LogSink_director_connect(LogSink *s, void (*write)(int, const char *)) { s->write = write; }
EXPORT void CSharp_LogSink_WriteSwigExplicitLogSink(LogSink *s, int level, const char *msg) {
  fprintf(stderr, "[vce %d] %s\n", level, msg ? msg : "");
}
EXPORT void CSharp_LogSink_Write(LogSink *s, int level, const char *msg) {
  if (s->write) s->write(level, msg); else CSharp_LogSink_WriteSwigExplicitLogSink(s, level, msg);
}

/* ---- EngineConfig ---- */
EXPORT void *CSharp_new_EngineConfig(void) {
  EngineConfig *c = calloc(1, sizeof *c);
  c->sip_port = 5060; c->mic_gain = 1.0f; c->user_agent = strdup("");
  return c;
}
EXPORT void CSharp_delete_EngineConfig(EngineConfig *c) { free(c->user_agent); free(c); }
#define INT_FIELD(T, F, CT) \
  EXPORT void CSharp_##T##_##F##_set(T *o, CT v) { o->F = v; } \
  EXPORT CT CSharp_##T##_##F##_get(T *o) { return o->F; }
#define STR_FIELD(T, F) \
  EXPORT void CSharp_##T##_##F##_set(T *o, const char *v) { set_str(&o->F, v); } \
  EXPORT char *CSharp_##T##_##F##_get(T *o) { return ret_str(o->F); }
INT_FIELD(EngineConfig, sip_port, int)
INT_FIELD(EngineConfig, busy_tone, unsigned int)
INT_FIELD(EngineConfig, mic_gain, float)
INT_FIELD(EngineConfig, echo_cancellation, unsigned int)
INT_FIELD(EngineConfig, echo_cancellation_tail, int)
STR_FIELD(EngineConfig, user_agent)
INT_FIELD(EngineConfig, vad, unsigned int)
INT_FIELD(EngineConfig, trace_vce, unsigned int)
INT_FIELD(EngineConfig, trace_tnl, unsigned int)

/* ---- Remote, vectors ---- */
EXPORT void *CSharp_new_Remote(void) { Remote *r = calloc(1, sizeof *r); r->host = strdup(""); return r; }
EXPORT void CSharp_delete_Remote(Remote *r) { free(r->host); free(r); }
STR_FIELD(Remote, host)
INT_FIELD(Remote, port, int)

static void strings_free(StringVector *v) {
  for (int i = 0; i < v->count; i++) free(v->items[i]);
  free(v->items); v->items = NULL; v->count = 0;
}
static void strings_copy(StringVector *to, const StringVector *from) {
  strings_free(to);
  if (!from) return;
  to->items = calloc(from->count + 1, sizeof(char *));
  for (int i = 0; i < from->count; i++) to->items[i] = strdup(from->items[i]);
  to->count = from->count;
}
EXPORT void *CSharp_new_StringVector(void) { return calloc(1, sizeof(StringVector)); }
EXPORT void CSharp_delete_StringVector(StringVector *v) { strings_free(v); free(v); }
EXPORT void CSharp_StringVector_Add(StringVector *v, const char *s) {
  if (null_arg(s, "x")) return;
  v->items = realloc(v->items, (v->count + 1) * sizeof(char *));
  v->items[v->count++] = strdup(s);
}

static void remotes_free(RemotesVector *v) {
  for (int i = 0; i < v->count; i++) free(v->items[i].host);
  free(v->items); v->items = NULL; v->count = 0;
}
static void remotes_copy(RemotesVector *to, const RemotesVector *from) {
  remotes_free(to);
  if (!from) return;
  to->items = calloc(from->count + 1, sizeof(Remote));
  for (int i = 0; i < from->count; i++) {
    to->items[i].host = strdup(from->items[i].host);
    to->items[i].port = from->items[i].port;
  }
  to->count = from->count;
}
EXPORT void *CSharp_new_RemotesVector(void) { return calloc(1, sizeof(RemotesVector)); }
EXPORT void CSharp_delete_RemotesVector(RemotesVector *v) { remotes_free(v); free(v); }
EXPORT void CSharp_RemotesVector_Add(RemotesVector *v, Remote *r) {
  if (!r) { null_exc_cb("Remote const & type is null", "x"); return; }
  v->items = realloc(v->items, (v->count + 1) * sizeof(Remote));
  v->items[v->count].host = strdup(r->host);
  v->items[v->count++].port = r->port;
}

/* The stand-in has no audio, so it finds no capture or playback device. */
typedef struct { char *guid, *name; unsigned int is_capture; } Device;
EXPORT void CSharp_delete_DevicesVector(DevicesVector *v) { free(v); }
EXPORT int CSharp_DevicesVector_size(DevicesVector *v) { return v->count; }
EXPORT void *CSharp_DevicesVector_getitem(DevicesVector *v, int index) {
  app_exc_cb("index out of range");
  return NULL;
}
EXPORT void CSharp_delete_Device(Device *d) { free(d->guid); free(d->name); free(d); }
EXPORT char *CSharp_Device_guid_get(Device *d) { return ret_str(d->guid); }
EXPORT char *CSharp_Device_name_get(Device *d) { return ret_str(d->name); }
EXPORT unsigned int CSharp_Device_is_capture_get(Device *d) { return d->is_capture; }

/* ---- LineConfig ---- */
EXPORT void *CSharp_new_LineConfig(void) {
  LineConfig *c = calloc(1, sizeof *c);
  c->name = strdup(""); c->extension = strdup(""); c->auth_user = strdup("");
  c->auth_password = strdup(""); c->password = strdup("");
  return c;
}
static void line_config_free(LineConfig *c) {
  free(c->name); free(c->extension); free(c->auth_user); free(c->auth_password); free(c->password);
  remotes_free(&c->remotes); strings_free(&c->audio_codecs); strings_free(&c->ext_audio_codecs);
}
EXPORT void CSharp_delete_LineConfig(LineConfig *c) { line_config_free(c); free(c); }
STR_FIELD(LineConfig, name)
STR_FIELD(LineConfig, extension)
STR_FIELD(LineConfig, auth_user)
STR_FIELD(LineConfig, auth_password)
STR_FIELD(LineConfig, password)
EXPORT void CSharp_LineConfig_remotes_set(LineConfig *c, RemotesVector *v) { remotes_copy(&c->remotes, v); }
EXPORT void *CSharp_LineConfig_remotes_get(LineConfig *c) { return &c->remotes; }
EXPORT void CSharp_LineConfig_audio_codecs_set(LineConfig *c, StringVector *v) { strings_copy(&c->audio_codecs, v); }
EXPORT void *CSharp_LineConfig_audio_codecs_get(LineConfig *c) { return &c->audio_codecs; }
EXPORT void CSharp_LineConfig_ext_audio_codecs_set(LineConfig *c, StringVector *v) { strings_copy(&c->ext_audio_codecs, v); }
EXPORT void *CSharp_LineConfig_ext_audio_codecs_get(LineConfig *c) { return &c->ext_audio_codecs; }

/* ---- Engine ---- */
EXPORT void *CSharp_new_Engine(void) {
  Engine *e = calloc(1, sizeof *e);
  pthread_mutex_lock(&mu);
  e->id = add_obj(e, K_ENGINE);
  pthread_mutex_unlock(&mu);
  return e;
}
EXPORT void CSharp_delete_Engine(Engine *e) {
  pthread_mutex_lock(&mu);
  objects[e->id] = NULL;
  for (int i = 0; i < MAX_OBJ; i++) {               /* lines and calls outlive it without an engine */
    Line *l = obj(i, K_LINE);
    Call *c = obj(i, K_CALL);
    if (l && l->engine == e) l->engine = NULL;
    if (c && c->engine == e) c->engine = NULL;
  }
  pthread_mutex_unlock(&mu);
  free(e->cfg.user_agent); free(e->capture); free(e->playback); free(e);
}
EXPORT unsigned int CSharp_Engine_Initialize(Engine *e, EngineConfig *cfg, LogSink *sink) {
  if (!cfg) { null_exc_cb("EngineConfig const & type is null", "cfg"); return 0; }
  pthread_mutex_lock(&mu);
  if (e->initialized) {
    pthread_mutex_unlock(&mu);
    app_exc_cb("Engine is already initialized");
    return 0;
  }
  free(e->cfg.user_agent);
  e->cfg = *cfg;
  e->cfg.user_agent = strdup(cfg->user_agent);
  e->sink = sink;
  e->initialized = 1;
  pthread_mutex_unlock(&mu);
  log_line(e, LL_INFO, "Engine initialized: sip port %d, user agent '%s'", cfg->sip_port, cfg->user_agent);
  return 1;
}
EXPORT unsigned int CSharp_Engine_Deinitialize(Engine *e) {
  if (!e->initialized) return 0;
  log_line(e, LL_INFO, "Engine deinitialized");
  pthread_mutex_lock(&mu);
  e->initialized = 0;
  e->sink = NULL;
  pthread_mutex_unlock(&mu);
  return 1;
}
EXPORT void *CSharp_Engine_CreateLine(Engine *e, LineConfig *cfg, LineListener *listener) {
  if (!cfg) { null_exc_cb("LineConfig const & type is null", "line_config"); return NULL; }
  if (!e->initialized) return NULL;
  Line *l = calloc(1, sizeof *l);
  l->engine = e; l->listener = listener; l->pbx = -1;
  l->cfg.name = strdup(cfg->name); l->cfg.extension = strdup(cfg->extension);
  l->cfg.auth_user = strdup(cfg->auth_user); l->cfg.auth_password = strdup(cfg->auth_password);
  l->cfg.password = strdup(cfg->password);
  remotes_copy(&l->cfg.remotes, &cfg->remotes);
  strings_copy(&l->cfg.audio_codecs, &cfg->audio_codecs);
  strings_copy(&l->cfg.ext_audio_codecs, &cfg->ext_audio_codecs);
  pthread_mutex_lock(&mu);
  l->id = add_obj(l, K_LINE);
  pthread_mutex_unlock(&mu);
  log_line(e, LL_INFO, "Line %s created (%d remotes)", l->cfg.extension, l->cfg.remotes.count);
  return l;
}
EXPORT void *CSharp_Engine_GetDevices(Engine *e) { return calloc(1, sizeof(DevicesVector)); }
EXPORT void CSharp_Engine_SetPreferrableDevices(Engine *e, const char *capture, const char *playback) {
  if (null_arg(capture, "capture_dev_guid") || null_arg(playback, "playback_dev_guid")) return;
  free(e->capture); free(e->playback);
  e->capture = strdup(capture); e->playback = strdup(playback);
  log_line(e, LL_INFO, "Preferred devices: capture '%s', playback '%s'", capture, playback);
}

/* ---- Line ---- */
EXPORT void CSharp_delete_Line(Line *l) {
  pthread_mutex_lock(&mu);
  pbx_close(l);
  objects[l->id] = NULL;
  for (int i = 0; i < MAX_OBJ; i++) {
    Call *c = obj(i, K_CALL);
    if (c && c->line == l) c->line = NULL;
  }
  pthread_mutex_unlock(&mu);
  line_config_free(&l->cfg); free(l);
}
EXPORT void CSharp_Line_SetRegistration(Line *l, unsigned int enabled) {
  pthread_mutex_lock(&mu);
  post(10, enabled ? EV_LINE_REGISTER : EV_LINE_UNREGISTER, l->id, 0);   /* the PBX answers after a moment */
  pthread_mutex_unlock(&mu);
}
EXPORT void CSharp_Line_DetachListener(Line *l) {
  pthread_mutex_lock(&mu);
  l->listener = NULL;
  pthread_mutex_unlock(&mu);
}

static Call *new_call(Line *l, const char *number, const char *name, CallListener *listener, int status) {
  Call *c = calloc(1, sizeof *c);
  c->line = l; c->engine = l->engine; c->listener = listener;
  c->state.status = status;
  c->number = strdup(number); c->name = strdup(name ? name : "");
  pthread_mutex_lock(&mu);
  c->id = add_obj(c, K_CALL);
  char tag[32];
  snprintf(tag, sizeof tag, "vce-%d-%lld", c->id, now_ms());
  c->dialog.call_id = strdup(tag);
  snprintf(tag, sizeof tag, "from%d", c->id); c->dialog.from_tag = strdup(tag);
  snprintf(tag, sizeof tag, "to%d", c->id); c->dialog.to_tag = strdup(tag);
  pthread_mutex_unlock(&mu);
  return c;
}

/* An outgoing call: dialing, then ringing at the far end, then answered. */
static void *outgoing(Line *l, const char *number, const char *name, CallListener *listener) {
  if (!l->registered) return NULL;
  Call *c = new_call(l, number, name, listener, CS_INIT);
  log_line(l->engine, LL_INFO, "Line %s: call %d to %s", l->cfg.extension, c->id, number);
  pthread_mutex_lock(&mu);
  post(0, EV_CALL_STATE, c->id, CS_DIALING);
  post(0, EV_CALL_INFO, c->id, 0);
  post(20, EV_CALL_STATE, c->id, CS_RINGING);
  post(500, EV_CALL_STATE, c->id, CS_ACTIVE);  /* the far end answers after half a second */
  pthread_mutex_unlock(&mu);
  return c;
}
EXPORT void *CSharp_Line_MakeCall(Line *l, const char *number, CallListener *listener) {
  if (null_arg(number, "number")) return NULL;
  return outgoing(l, number, "", listener);
}
EXPORT void *CSharp_Line_PickupCall(Line *l, const char *info, const char *destination, const char *display_name, CallListener *listener) {
  if (null_arg(info, "info") || null_arg(destination, "destination") || null_arg(display_name, "displayName")) return NULL;
  return outgoing(l, destination, display_name, listener);
}
EXPORT void *CSharp_Line_BargeIn(Line *l, const char *info, int type, CallListener *listener) {
  if (null_arg(info, "info")) return NULL;
  return outgoing(l, info, "", listener);
}

/* ---- CallListener, LineListener (directors) ---- */
EXPORT void *CSharp_new_CallListener(void) { return calloc(1, sizeof(CallListener)); }
EXPORT void CSharp_delete_CallListener(CallListener *l) {
  pthread_mutex_lock(&mu);
  for (int i = 0; i < MAX_OBJ; i++) {
    Call *c = obj(i, K_CALL);
    if (c && c->listener == l) c->listener = NULL;
  }
  pthread_mutex_unlock(&mu);
  free(l);
}
EXPORT void CSharp_CallListener_director_connect(CallListener *l, void (*state)(void *), void (*info)(void *)) {
  l->on_state_change = state; l->on_info_change = info;
}
EXPORT void *CSharp_new_LineListener(void) { return calloc(1, sizeof(LineListener)); }
EXPORT void CSharp_delete_LineListener(LineListener *l) { free(l); }
EXPORT void CSharp_LineListener_director_connect(LineListener *l, void (*incoming)(void *), void (*conn)(unsigned int),
    void (*reg)(unsigned int), void (*invalid)(void), void (*reprov)(const char *)) {
  l->on_incoming_call = incoming; l->on_connection_state = conn; l->on_registration_state = reg;
  l->on_invalid_credentials = invalid; l->on_reprovisioning_request = reprov;
}

/* ---- CallState, CallInfo, SipDialogInfo (views handed to the listener) ---- */
EXPORT void CSharp_delete_CallState(CallState *s) { free(s); }
EXPORT int CSharp_CallState_status_get(CallState *s) { return s->status; }
EXPORT unsigned int CSharp_CallState_is_recovering_get(CallState *s) { return s->is_recovering; }
EXPORT unsigned int CSharp_CallState_is_muted_get(CallState *s) { return s->is_muted; }
EXPORT unsigned int CSharp_CallState_is_transferring_get(CallState *s) { return s->is_transferring; }
EXPORT void CSharp_delete_CallInfo(CallInfo *i) { free(i); }
EXPORT char *CSharp_CallInfo_number_get(CallInfo *i) { return ret_str(i->number); }
EXPORT char *CSharp_CallInfo_name_get(CallInfo *i) { return ret_str(i->name); }
EXPORT void *CSharp_CallInfo_sip_dialog_info_get(CallInfo *i) { return i->sip_dialog_info; }
EXPORT void CSharp_delete_SipDialogInfo(SipDialogInfo *d) { free(d); }
EXPORT char *CSharp_SipDialogInfo_call_id_get(SipDialogInfo *d) { return ret_str(d->call_id); }
EXPORT char *CSharp_SipDialogInfo_from_tag_get(SipDialogInfo *d) { return ret_str(d->from_tag); }
EXPORT char *CSharp_SipDialogInfo_to_tag_get(SipDialogInfo *d) { return ret_str(d->to_tag); }

/* ---- Call ---- */
EXPORT void CSharp_delete_Call(Call *c) {
  pthread_mutex_lock(&mu);
  objects[c->id] = NULL;
  pthread_mutex_unlock(&mu);
  free(c->number); free(c->name); free(c->dialog.call_id); free(c->dialog.from_tag); free(c->dialog.to_tag); free(c);
}
EXPORT void CSharp_Call_SetCallListener(Call *c, CallListener *l) {
  pthread_mutex_lock(&mu);
  c->listener = l;
  post(0, EV_CALL_STATE, c->id, -1);
  post(0, EV_CALL_INFO, c->id, 0);
  pthread_mutex_unlock(&mu);
}
/* Moves the call to `to` when it is in one of the `from` states (a -1 ends the list). */
static void change(Call *c, int to, const int *from, const char *what) {
  pthread_mutex_lock(&mu);
  for (; *from >= 0; from++)
    if (c->state.status == *from) { post(0, EV_CALL_STATE, c->id, to); break; }
  pthread_mutex_unlock(&mu);
  log_line(c->engine, LL_INFO, "Call %d (%s): %s", c->id, c->number, what);
}
static const int ANSWERABLE[] = { CS_RINGING, CS_HELD_BY_ME, -1 };
static const int HOLDABLE[] = { CS_ACTIVE, -1 };
static const int LIVE[] = { CS_INIT, CS_DIALING, CS_RINGING, CS_ACTIVE, CS_HELD_BY_ME, CS_HOLDING, -1 };
EXPORT void CSharp_Call_Activate(Call *c) { change(c, CS_ACTIVE, ANSWERABLE, "activate"); }
EXPORT void CSharp_Call_Hold(Call *c) { change(c, CS_HELD_BY_ME, HOLDABLE, "hold"); }
EXPORT void CSharp_Call_ToggleHold(Call *c) {
  if (c->state.status == CS_HELD_BY_ME) CSharp_Call_Activate(c); else CSharp_Call_Hold(c);
}
EXPORT void CSharp_Call_ToggleMute(Call *c) {
  pthread_mutex_lock(&mu);
  c->state.is_muted = !c->state.is_muted;
  post(0, EV_CALL_STATE, c->id, -1);
  pthread_mutex_unlock(&mu);
}
EXPORT void CSharp_Call_Disconnect(Call *c) { change(c, CS_DISCONNECTED, LIVE, "disconnect"); }
EXPORT void CSharp_Call_DivertToVoicemail(Call *c) { change(c, CS_DISCONNECTED, LIVE, "divert to voicemail"); }
EXPORT void CSharp_Call_SendDtmf(Call *c, int code, int type) {
  if (c->state.status != CS_ACTIVE) return;
  size_t n = strlen(c->dtmf);
  if (n + 1 < sizeof c->dtmf) c->dtmf[n] = (char)code;
  log_line(c->engine, LL_INFO, "Call %d (%s): DTMF '%c' (type %d), sent '%s'", c->id, c->number, code, type, c->dtmf);
}
/* A transfer marks the call as transferring; once the far end takes it, the call ends here. */
static void transfer(Call *c) {
  pthread_mutex_lock(&mu);
  c->state.is_transferring = 1;
  post(0, EV_CALL_STATE, c->id, -1);
  post(40, EV_CALL_STATE, c->id, CS_DISCONNECTED);
  pthread_mutex_unlock(&mu);
}
EXPORT void CSharp_Call_Transfer(Call *c, const char *number) {
  if (null_arg(number, "number")) return;
  log_line(c->engine, LL_INFO, "Call %d (%s): transfer to %s", c->id, c->number, number);
  transfer(c);
}
EXPORT void CSharp_Call_AttendantTransfer(Call *c, Call *other) {
  if (!other) { null_exc_cb("Call & type is null", "other"); return; }
  log_line(c->engine, LL_INFO, "Call %d (%s): attended transfer to call %d (%s)", c->id, c->number, other->id, other->number);
  transfer(c);
  transfer(other);
}
EXPORT int CSharp_Call_GetQualityRating(Call *c) {
  int s = c->state.status;
  return s == CS_ACTIVE || s == CS_HELD_BY_ME || s == CS_HOLDING ? QR_GOOD : QR_NONE;
}

/* ---- test hooks ---- */
EXPORT int vce_stub_IncomingCall(const char *extension, const char *number, const char *name) {
  Line *found = NULL;
  pthread_mutex_lock(&mu);
  for (int i = 0; i < MAX_OBJ && !found; i++) {
    Line *l = obj(i, K_LINE);
    if (l && l->registered && l->listener && !strcmp(l->cfg.extension, extension)) found = l;
  }
  pthread_mutex_unlock(&mu);
  if (!found) return 0;
  Call *c = new_call(found, number, name, NULL, CS_RINGING);
  c->incoming = 1;
  log_line(found->engine, LL_INFO, "Line %s: incoming call %d from %s", extension, c->id, number);
  pthread_mutex_lock(&mu);
  post(0, EV_INCOMING, c->id, 0);
  pthread_mutex_unlock(&mu);
  return 1;
}
EXPORT void vce_stub_AddAccount(const char *user, const char *password) {
  pthread_mutex_lock(&mu);
  if (account_count < 64) {
    snprintf(accounts[account_count].user, 128, "%s", user);
    snprintf(accounts[account_count].password, 128, "%s", password);
    account_count++;
  }
  pthread_mutex_unlock(&mu);
}
