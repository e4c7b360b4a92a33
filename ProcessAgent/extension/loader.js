// Loader of the agent's browser extension. It connects to the native-messaging host (NamedPipeWrapper's
// ProcessAgentHostMac), asks the agent for the background and content scripts (ResourceJS) and
// runs the background script in this service worker; every other call goes to that script and
// its answer goes back base64-encoded in "data", under the caller's requestId as returnId.
// The host routes answers by the order of the calls, so calls are answered one at a time, in order.

const HOST = 'processagent.host';
const GREETING = 'Привет';
let port = null;
let pendingVersion = null;
let queue = Promise.resolve();
let counter = 0;

function newId() {
  return `${Date.now()}${counter++}`;
}

function toBase64(text) {
  const bytes = new TextEncoder().encode(text);
  let binary = '';
  for (let i = 0; i < bytes.length; i += 0x8000)
    binary += String.fromCharCode.apply(null, bytes.subarray(i, i + 0x8000));
  return btoa(binary);
}

function send(packet) {
  if (port) port.postMessage(packet);
}

function answer(returnId, functionCall, result) {
  send({ requestId: newId(), returnId: returnId, functionCall: functionCall, data: toBase64(result == null ? '' : String(result)) });
}

// Extension pages may not evaluate text, so the script runs through the debugger attached to
// this worker (the agent starts the browser with --silent-debugger-extension-api).
async function runBackground(background, content) {
  globalThis.AgentContentScript = content;
  const url = chrome.runtime.getURL('loader.js');
  const target = (await chrome.debugger.getTargets()).find(t => t.url === url);
  const debuggee = { targetId: target.id };
  await chrome.debugger.attach(debuggee, '1.3');
  try {
    const r = await chrome.debugger.sendCommand(debuggee, 'Runtime.evaluate', { expression: background });
    if (r.exceptionDetails) throw new Error(r.exceptionDetails.exception?.description || r.exceptionDetails.text);
  } finally {
    await chrome.debugger.detach(debuggee);
  }
}

async function handle(msg) {
  if (msg.init !== undefined) return;
  if (msg.background || msg.content) {
    await runBackground(msg.background, msg.content);
    await chrome.storage.local.set({ background: msg.background, content: msg.content });
    if (pendingVersion !== null) answer(pendingVersion, 'OnProductVersionChanged', '');
    pendingVersion = null;
    return;
  }
  if (msg.functionCall === 'OnProductVersionChanged') {
    pendingVersion = msg.requestId;
    send({ requestId: newId(), returnId: '', functionCall: 'GetScripts', data: '' });
    return;
  }
  let result = '';
  try {
    const data = msg.data ? JSON.parse(msg.data) : {};
    if (globalThis.AgentBackground) result = await globalThis.AgentBackground.call(msg.functionCall, data);
  } catch (e) {
    result = '';
  }
  answer(msg.requestId, msg.functionCall, result);
}

function connect() {
  port = chrome.runtime.connectNative(HOST);
  port.onMessage.addListener(msg => { queue = queue.then(() => handle(msg)).catch(() => {}); });
  port.onDisconnect.addListener(() => { port = null; setTimeout(connect, 1000); });
  send({ init: GREETING });
}

chrome.windows.onCreated.addListener(w => send({ functionCall: 'RegisterNewlyCreatedWindowId', windowId: String(w.id) }));
chrome.windows.onRemoved.addListener(id => send({ functionCall: 'UnregisterWindowId', windowId: String(id) }));

// Scripts the agent handed over before stay in storage, so a restarted worker runs them at once.
chrome.storage.local.get(['background', 'content'])
  .then(s => s.background ? runBackground(s.background, s.content) : null)
  .catch(() => {})
  .finally(connect);
