// Stand-in for a MongoDB server, for the tests: in-memory collections, answering the driver's commands.
const { BSON } = require('bson');
const store = {};
const read = (m, p) => BSON.deserialize(m.subarray(p, p + m.readInt32LE(p)));
const match = (d, q = {}) => Object.keys(q).every(k => String(d[k]) == String(q[k]?.$eq ?? q[k]));

function run(c) {
  const name = Object.keys(c)[0], ns = c.$db + '.' + c[name], docs = store[ns] ??= [];
  if (name == 'insert') docs.push(...c.documents);
  for (const { q, u, upsert } of c.updates || []) {
    const i = docs.findIndex(d => match(d, q));
    if (i >= 0) docs[i] = u; else if (upsert) docs.push(u);
  }
  if (/^(find|listIndexes)$/.test(name)) return { cursor: { firstBatch: docs.filter(d => name == 'find' && match(d, c.filter)), id: 0, ns }, ok: 1 };
  return /^(ismaster|hello)$/i.test(name) ? { ismaster: true, maxWireVersion: 17, ok: 1 } : { ok: 1 };
}

require('net').createServer(s => {
  let buf = Buffer.alloc(0);
  s.on('data', data => {
    for (buf = Buffer.concat([buf, data]); buf.length > 4 && buf.length >= buf.readInt32LE(0);) {
      const m = buf.subarray(0, buf.readInt32LE(0)), query = m.readInt32LE(12) == 2004, c = {};
      buf = buf.subarray(m.length);
      for (let p = query ? m.indexOf(0, 20) + 9 : 21; p < m.length; p++) {
        const end = p + m.readInt32LE(p), z = m.indexOf(0, p + 4);
        if (query || m[p - 1] == 0) Object.assign(c, read(m, p));
        else for (let q = z + 1, docs = c[m.toString('utf8', p + 4, z)] = []; q < end; q += m.readInt32LE(q)) docs.push(read(m, q));
        p = end;
      }
      const reply = Buffer.concat([Buffer.alloc(query ? 36 : 21), BSON.serialize(run(c))]);
      reply.writeInt32LE(reply.length);
      reply.writeInt32LE(m.readInt32LE(4), 8);
      reply.writeInt32LE(query ? 1 : 2013, 12);
      if (query) reply[32] = 1;
      s.write(reply);
    }
  });
}).listen(27017, '127.0.0.1');
